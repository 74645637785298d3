/*
 * Renders one day cell of the seven-day login reward list. InitWidget caches the child nodes and
 * must run before InitView. InitView fills the day label and reward name, and shows either a role
 * model or an item icon from SevenLoginCfg. It then sets the claimed and tip markers from the
 * login result.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class SevenLoginItemView : MonoBehaviour
{

  private TextMeshProUGUI m_day;
  private Transform m_already;
  private Text m_name;
  private Transform m_iconNode;
  private Transform m_roleNode;
  private Transform m_tips;
  public SevenLoginItemView()
  {
  }

  public void InitWidget()
  {
    m_day = GoHelper.Get<TextMeshProUGUI>(transform, "txt_days");
    m_already = GoHelper.Get<Transform>(transform, "img_bg_already");
    m_name = GoHelper.Get<Text>(transform, "txt_name");
    m_iconNode = GoHelper.Get<Transform>(transform, "pan_icon");
    m_roleNode = GoHelper.Get<Transform>(transform, "pan_role");
    m_tips = GoHelper.Get<Transform>(transform, "img_tips");
  }

  public void InitView(int index, SevenDayRewardCfgVo vo, SevenLoginInfoResult data)
  {

    var t = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_seven_login_day"), index);
    UIHelper.SetText(m_day, t);
    // The claimed marker shows when this day index is in rewardedDays.
    m_already.gameObject.SetActive(data.rewardedDays.Contains(index));
    UIHelper.SetText(m_name, SevenLoginCfg.GetName(index));
    var t_type = SevenLoginCfg.GetIconType(index);
    if (t_type == enSevenLoginIconType.Role)
    {
      m_iconNode.gameObject.SetActive(false);
      m_roleNode.gameObject.SetActive(true);
      // Old role children are cleared first, so repeated InitView calls do not stack models.
      GoHelper.ClearChild(m_roleNode);

      var role = PathUtil.GetRole(SevenLoginCfg.GetIconName(index));
      role.transform.SetParent(m_roleNode);
      role.transform.localPosition = Vector3.zero;
      role.transform.localScale = Vector3.one;
    }
    else if (t_type == enSevenLoginIconType.Icon)
    {
      //node init
      m_iconNode.gameObject.SetActive(true);
      m_roleNode.gameObject.SetActive(false);

      //update icon info
      Image icon = GoHelper.Get<Image>(m_iconNode, "img_icon");
      icon.sprite = AtlasUtil.GetItemIcon(SevenLoginCfg.GetIconName(index));
    }
    else
    {
      Debug.LogError("icon error");
    }

    // The tip shows only for days already reached and not yet claimed. Example: loginDay 3 with
    // rewardedDays {1,2}: day 3 shows it, days 2 and 4 do not.
    if (index > data.loginDay)
    {
      m_tips.gameObject.SetActive(false);
    }
    else
    {
      var rewarded = data.rewardedDays.Contains(index);
      if (rewarded)
      {
        m_tips.gameObject.SetActive(false);
      }
      else
      {
        m_tips.gameObject.SetActive(true);
      }
    }
  }
}
