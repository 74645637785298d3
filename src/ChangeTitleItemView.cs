/*
 * Fills one row of the title list, for either a title the player holds or one not yet held. The
 * owning list sets Title (the equipped id) and either GotVo or UnGotVo, then calls SetGotData or
 * SetUnGotData. Both load the title's prefab into img_title. The held variant also shows expiry, a
 * description and an equip button that broadcasts the row's data.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ChangeTitleItemView : MonoBehaviour
{
    public ChangeTitleItemView()
    {
    }

    public int Title { get; set; }

    public AvailableTitleVo GotVo { get; set; }
    public TitleCfgVo UnGotVo { get; set; }

    /// <summary>
    /// Loads the prefab named by the title's image and replaces whatever sits under img_title.
    /// Title 25 uses the image name with a "_1" suffix. If no prefab is found, a red tip is shown
    /// and the old child stays.
    /// </summary>
    private void AddTile(int title)
    {
        Transform trans = GoHelper.Get <Transform>(transform, "img_title");
        string tileName = TitleCfg.GetImgName(title);
        if (title == 25)
        {
            tileName = tileName + "_1";
        }
        GameObject go = PathUtil.GetTitleGo(tileName);
		if (go == null) {
			TipsNoticeView.Instance.ShowTipsRed ("称号预设没找到->title:"+title+";tileName:"+tileName);
			return;
		}
        GoHelper.ClearChild(trans);
        go.transform.SetParent(trans);
        go.transform.localPosition = Vector3.one;
        go.transform.localScale = Vector3.one;
    }

    public void SetGotData()
    {
        AddTile(GotVo.title);

        TextMeshProUGUI timeTxt = transform.Find("txt_time").GetComponent<TextMeshProUGUI>();
        // An expireDateline of 0 hides the countdown text.
        if (GotVo.expireDateline == 0)
        {
            timeTxt.gameObject.SetActive(false);
        }
        else
        {
            timeTxt.gameObject.SetActive(true);
            int expireDay = TimeHelper.TimeStamp2Day(GotVo.expireDateline);
            // A remaining day count of 0 is shown as 1, so the last day never reads as zero.
            expireDay = expireDay == 0 ? 1 : expireDay;
            UIHelper.SetText(timeTxt, TitleCfg.GetTime(GotVo.title), expireDay);
        }

        Text desc = transform.Find("txt_desc").GetComponent<Text>();
        UIHelper.SetText(desc, TitleCfg.GetDesc(GotVo.title));

        TButton equ = transform.Find("btn_equ").GetComponent<TButton>();
        Image already = transform.Find("img_already").GetComponent<Image>();
        // Listeners are cleared first because scroll rows are reused; without this, one click
        // would send once per past binding.
        equ.onClick.RemoveAllListeners();
		equ.onClick.AddListener(()=>
        {
			AppFacade.Instance.SendNotification("VIRE_USER_TITLE_SENG_UPDATE",GotVo);
		});

        // The equip button shows on every row except the one matching the equipped Title, which
        // shows img_already instead.
        bool active = Title == GotVo.title ? false : true;
        equ.gameObject.SetActive(active);
        already.gameObject.SetActive(!active);
    }

    public void SetUnGotData()
    {
        AddTile(UnGotVo.id);
        Text desc = transform.Find("txt_desc").GetComponent<Text>();
        UIHelper.SetText(desc, TitleCfg.GetDesc(UnGotVo.id));
    }

}
