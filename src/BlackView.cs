/*
 * Draws the blacklist panel. InitView binds the scroll container once, and UpdateList then fills a
 * recycling list from BriefUserInfos, adding or reusing a BlackItemView on each row. Each row's
 * button asks the black proxy to delete that user. InitView must run before UpdateList, which
 * reads the bound fields.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BlackItemView : MonoBehaviour
{
  public BriefUserInfoVo BlackInfo { get; set; }

  public void InitView()
  {
    Button imgBgAvatarBtn = GoHelper.Get<Button>(this.transform, "img_bg_avatar");
    UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

    // Rows are recycled and InitView runs again for each new record, so the old listeners are
    // cleared first; otherwise one click would fire handlers for earlier users.
    imgBgAvatarBtn.onClick.RemoveAllListeners();
    imgBgAvatarBtn.onClick.AddListener(delegate () {
      SingletonMonoBehaviour<UIMgr>.Instance.Show<OtherPlayerInfoView>(BlackInfo.uid);
    });
    Image imgAcatar = GoHelper.Get<Image>(this.transform, "img_acatar");
    imgAcatar.sprite = AtlasUtil.GetAvatar(BlackInfo.role);
    TextMeshProUGUI txtLv = GoHelper.Get<TextMeshProUGUI>(this.transform, "txt_lv");
    txtLv.text = BlackInfo.level.ToString();
    Text txtName = GoHelper.Get<Text>(this.transform, "txt_name");
    txtName.text = BlackInfo.name;
    UIHelper.SetText(txtName, BlackInfo.name);
    // dt is server time minus the user's last time, and a value under 500 counts as online.
    // Example: server 10000 and last 9700 give 300, so the row shows the online text and
    // img_line_2.
    int dt = TJTimeMgr.Instance.GetServerTime() - BlackInfo.lastDateline;
    string imgLineName = dt < 500 ? "img_line_2" : "img_line_3";
    // isOnline forces only the online image; the text still follows the dt test.
    if (BlackInfo.isOnline)
    {
      imgLineName = "img_line_2";
    }

    Text txtLine = GoHelper.Get<Text>(this.transform, "txt_line");
    var str5 = TimeHelper.Timestamp2MialTime(BlackInfo.lastDateline);
    var str6 = MultLanguageUtil.Append(new LanguageVo("<color=#b93826>", string.Empty, string.Empty, string.Empty), str5);
    var str7 = MultLanguageUtil.Append(str6, new LanguageVo("</color>", string.Empty, string.Empty, string.Empty));
    // The colored last-time text is used only when dt is 500 or more.
    LanguageVo str8 = dt < 500 ? I18nCfg.GetI18n("txt_online") : str7;
    UIHelper.SetText(txtLine, str8);

    Image imgLine = GoHelper.Get<Image>(this.transform, "img_line");
    imgLine.sprite = AtlasUtil.GetCommonImage(imgLineName);

    Button btnPrivate = GoHelper.Get<Button>(this.transform, "btn_private");
    btnPrivate.onClick.RemoveAllListeners();
    btnPrivate.onClick.AddListener(delegate ()
    {
      BlackProxy blackProxy = AppFacade.Instance.RetrieveProxy(BlackProxy.NAME) as BlackProxy;
      blackProxy.DeleteBlackReq(BlackInfo.uid);
      MgrHelper.Sound.PlayOnClick();
    });
  }
}

public class BlackView : MonoBehaviour
{
  private Transform m_content;
  private ScrollDynamicContent m_dynamicContent;
  private Transform m_template;
  private Text m_blackNum;

  public System.Collections.Generic.List<BriefUserInfoVo> BriefUserInfos { get; set; }
  public int Max { get; set; }
  public int Cur { get; set; }

  public void InitView()
  {
    m_content = GoHelper.Get<Transform>(this.transform, "sv_blacklist");
    m_dynamicContent = GoHelper.Get<ScrollDynamicContent>(m_content, "content_blacklist");
    m_template = GoHelper.Get<Transform>(m_dynamicContent, "item_blacklist");
    m_template.gameObject.SetActive(false);
    m_dynamicContent.gameObject.SetActive(false);
    m_blackNum = GoHelper.Get<Text>(this.transform, "txt_friend");
  }

  public void UpdateList()
  {
    m_dynamicContent.gameObject.SetActive(true);
    // Cur and Max must be set by the caller before this runs.
    UIHelper.SetText(m_blackNum, 
      MultLanguageUtil.Format(I18nCfg.GetI18n("txt_black"), this.Cur, this.Max));
    var scrollContent = m_dynamicContent;
    scrollContent.initItemView = delegate (int nIndex, Transform item)
    {
      if (nIndex < 0 || nIndex >= BriefUserInfos.Count)
      {
        Debug.Log("ScrollDynamicContent bug #1");
        return;
      }

      BriefUserInfoVo itemInfo = BriefUserInfos[nIndex];
      BlackItemView itemView = item.GetComponent<BlackItemView>();
      if (itemView == null)
      {
        itemView = GoHelper.Add<BlackItemView>(item);
      }

      itemView.BlackInfo = itemInfo;
      itemView.InitView();
    };
    scrollContent.Init(BriefUserInfos.Count);
    // After 0.1 seconds the list scrolls back to the top and is rebuilt with the count read at
    // that moment.
    Sequence seq = DOTween.Sequence();
    seq.AppendInterval(0.1f);
    seq.OnComplete(delegate ()
    {
      var scrollRect = m_content.GetComponent<ScrollRect>();
      scrollRect.verticalNormalizedPosition = 1;
      scrollContent.Init(BriefUserInfos.Count);
    });
  }
}
