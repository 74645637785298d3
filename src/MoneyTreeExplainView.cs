/*
 * Popup explaining either the money tree or the Christmas role skin screen. Active closes the top
 * bar, pops pan_content in, sets a fixed localized title and picks the body text key from the
 * enExplainViewType passed as Data; any other value leaves the body empty. Hide fades pan_content
 * out and runs the base hide only in the fade callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MoneyTreeExplainView : UIView
{
	public MoneyTreeExplainView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
	{
		UIPath = PathUtil.GetUIPath("UI_MoneyTreeDescription");
	}

	public override void Awake(GameObject go)
	{
		base.Awake(go);
	}

	public override void Active()
	{
		base.Active();

		SingletonMonoBehaviour<UIMgr>.Instance.Close<UITopView>();
		PopupHelper.Popup(this, transform.Find("pan_content"), true);
		// Data must hold an enExplainViewType; the unboxing cast throws for anything else.
		enExplainViewType type = (enExplainViewType)Data;

		TextMeshProUGUI title = GoHelper.Get<TextMeshProUGUI>(transform, "txt_title_2", false);
		title.text = I18nCfg.GetI18nWithLang("txt_moneytree_explain_title");

		Text content = GoHelper.Get<Text>(transform, "txt_1", false);

		string temp = string.Empty;
		switch (type)
		{
			case enExplainViewType.ChristmasRoleSkinView:
				temp = I18nCfg.GetI18nWithLang("txt_moneytree_christmas_role_skin_content");
				break;
			case enExplainViewType.MoneyTreeView:
				temp = I18nCfg.GetI18nWithLang("txt_moneytree_explain_content");
				break;
			default:
				temp = string.Empty;
				break;
		}
		content.text = temp;
	}

	public override void Refresh()
	{
		base.Refresh();
	}

	public override void Hide()
	{
		PopupHelper.Fade(this, transform.Find("pan_content"), () =>
		{
			base.Hide();
		});
	}

}
