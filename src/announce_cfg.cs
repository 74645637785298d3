/*
 * Turns a server SystemMessage into localized announcement text. Init loads the "announce" rows
 * keyed by message id. GetDesc finds the row for the message, converts each parameter to display
 * text according to its type, and formats the row's template with those values. The name lookups
 * draw on the item, title, treasure, role, time and I18n helpers.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Patterns;

public class AnnounceCfg
{	
	public AnnounceCfg()
	{
	}

	public static void Init()
	{
		string cfgId = "announce";
		List<AnnounceNativeCfg> infoList = MgrHelper.Cfg.LoadCfg2List<AnnounceNativeCfg>(cfgId);
		InitData(infoList);
	}

	private static void InitData(List<AnnounceNativeCfg> list)
	{
		m_announceLocal.Clear();
		foreach (var itemVo in list)
		{
			m_announceLocal.Add(itemVo.id, itemVo);
		}
	}

	public static LanguageVo GetDesc(SystemMessage message)
	{
		// Scans every entry for a key equal to the message id, and the first match returns. A
		// message with no matching row falls through to the text of its first parameter.
		foreach (var itemVo in m_announceLocal)
		{
			if (message.messageId == itemVo.Key)
			{
				LanguageVo desc = new LanguageVo(itemVo.Value.txt);
				if (message.@params.Count == 0)
				{
					return desc;
				}

				// ps follows the order of message.@params. For example, a currency parameter with
				// quantity 50 becomes "50" followed by the localized item name.
				object[] ps = new object[message.@params.Count];
				for (int i = 0; i < message.@params.Count; i++)
				{
					var param = message.@params[i]; ;
					if (param.type == "currency" || param.type == "item")
					{
						RewardVo reward = new RewardVo(param.type, param.type_id, param.quantity);
						ItemGeneralVo itemGeneralVo = ItemUtil.GetItemGeneralVo(reward);
						ps[i] = param.quantity.ToString() + MultLanguageUtil.Get(itemGeneralVo.Name);
					}
					else if(param.type == "title")
					{
						var titleName = TitleCfg.GetName(param.type_id);
						if(titleName == null)
						{
							// An unresolved name becomes the literal "null" and a red tip shows
							// the id, so formatting still completes.
							ps[i] = "null";
							TipsNoticeView.Instance.ShowTipsRed("称号没找到" + param.type_id.ToString(), 0f);
						}
						else
						{
							ps[i] = MultLanguageUtil.Get(titleName);
						}
					}
					else if(param.type == "treasure")
					{
						ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
						// Treasure parameters carry a treasure item id. The name is looked up by
						// that item's type_id, while the tip reports the original id.
						TreasureItemCfgVo treasureItemVo = servCfgProxy.Cfg.treasure.GetTreasureItem(param.type_id);
						var treasureName = TreasureCfg.GetName(treasureItemVo.type_id);
						if(treasureName == null)
						{
							ps[i] = "null";
							TipsNoticeView.Instance.ShowTipsRed("宝物没找到" + param.type_id.ToString(), 0f);
						}
						else
						{
							ps[i] = MultLanguageUtil.Get(treasureName);
						}
					}
					else if(param.type == "role")
					{
						var roleName = RoleCfg.GetName(param.type_id);
						if(roleName == null)
						{
							ps[i] = "null";
							TipsNoticeView.Instance.ShowTipsRed("角色没找到" + param.type_id.ToString(), 0f);
						}
						else
						{
							ps[i] = MultLanguageUtil.Get(roleName);
						}
					}
					else if(param.type == "time")
					{
						ps[i] = MultLanguageUtil.Get(TimeHelper.GetTimeStr(param.quantity));
					}
					else if(param.type == "skill")
					{
						// Skill names come from an I18n key built from the id; for example,
						// type_id 7 gives "txt_skill_name7".
						ps[i] = I18nCfg.GetI18nWithLang("txt_skill_name" + param.type_id);
					}
					else
					{
						ps[i] = ps[i] = param.text;
					}
				}
				return MultLanguageUtil.Format(desc, ps);
			}
		}

		return new LanguageVo(message.@params[0].text);
	}

	static Dictionary<int, AnnounceNativeCfg> m_announceLocal = new Dictionary<int, AnnounceNativeCfg>();
}
[System.Serializable]
public class AnnounceNativeCfg
{
	[SerializeField] public int id;
	[SerializeField]
	public LanguageVo txt;
}
