/*
 * Fills one row of the enemy list from an EnemyVo and sends trace or untrace requests from it.
 * Widgets and click handlers are bound once in Awake. The owner sets EnemyInfo and then calls
 * InitView each time the row gets new data. Handlers read EnemyInfo when clicked, so a reused row
 * acts on whichever enemy it currently shows.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class EnemyItemView : MonoBehaviour
{
    private Image m_imgAcatar;
    private Text m_textName;
    private TextMeshProUGUI m_textLv;
    private Text m_textLine;
    private Image m_imgLine;
    private Button m_btnTrace;
    private Button m_btnCancel;

    /// <summary>
    /// Must be set before InitView. Its profile supplies the avatar, level, name and online state.
    /// </summary>
    public EnemyVo EnemyInfo
    {
        get;
        set;
    }


    public void InitView()
    {
        bool TRACE = true;
        int time = TJTimeMgr.Instance.GetServerTime() - EnemyInfo.dateline;
        String onlineName = String.Empty;
        if (EnemyInfo.profile.isOnline)
        {
            onlineName = "img_line_2";
        }
        else
        {
            onlineName = "img_line_3";
        }

        m_imgAcatar.sprite = AtlasUtil.GetAvatar(EnemyInfo.profile.role);
        m_textLv.text = EnemyInfo.profile.level.ToString();
        UIHelper.SetText(m_textName, EnemyInfo.profile.name);
        m_imgLine.sprite = AtlasUtil.GetCommonImage(onlineName);
        // Exactly one of the two buttons is visible: the trace button when the enemy is not yet
        // traced, the cancel button when it is.
        m_btnTrace.gameObject.SetActive(!EnemyInfo.trace);
        m_btnCancel.gameObject.SetActive(EnemyInfo.trace == TRACE);


        LanguageVo Stamp1 = TimeHelper.Timestamp2MialTime(EnemyInfo.dateline);
        // Offline rows show the last-seen time from dateline, wrapped in a rich-text color open
        // and close tag. Online rows show the online string instead.
        LanguageVo colorBegin = new LanguageVo("<color=#b93826>", String.Empty, String.Empty, String.Empty);
        LanguageVo lastLogin = MultLanguageUtil.Append(colorBegin, Stamp1);
        LanguageVo lastStamp = MultLanguageUtil.Append(lastLogin, new LanguageVo("</color>", String.Empty, String.Empty, String.Empty));

        LanguageVo offlineStr = EnemyInfo.profile.isOnline ? I18nCfg.GetI18n("txt_online") : lastStamp;
        UIHelper.SetText(m_textLine, offlineStr);


    }

    private void BindWidgets()
    {
        Button imgAcatar = GoHelper.Get<Button>(transform, "img_bg_avatar");
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        // Clears any earlier listener so that a single handler opens the profile, using the uid of
        // the profile shown at click time.
        imgAcatar.onClick.RemoveAllListeners();
        imgAcatar.onClick.AddListener(() =>
        {
            UIMgr.Instance.Show<OtherPlayerInfoView>(EnemyInfo.profile.uid);
        });

        m_imgAcatar = GoHelper.Get<Image>(transform, "img_acatar");
        m_textLv = GoHelper.Get<TextMeshProUGUI>(transform, "txt_lv");
        m_textName = GoHelper.Get<Text>(transform, "txt_name");
        m_textLine = GoHelper.Get<Text>(transform, "txt_line");
        m_imgLine = GoHelper.Get<Image>(transform, "img_line");
        m_btnTrace = GoHelper.Get<Button>(transform, "btn_track");
        m_btnTrace.onClick.AddListener(() =>
        {
            SendTrace(true);
            MgrHelper.Sound.PlayOnClick();
        });
        m_btnCancel = GoHelper.Get<Button>(transform, "btn_cancel");
        m_btnCancel.onClick.AddListener(() =>
        {
            SendTrace(false);
            MgrHelper.Sound.PlayOnClick();
        });
    }

    private void SendTrace(bool trace)
    {
        string socialMainKey = "UI_Social";
        string curDayStr = TimeHelper.GetLocalDateTimeFromUtc(TJTimeMgr.Instance.GetServerTime()).ToString("yyyy-MM-dd");
        string lastDayStr = TimeHelper.GetLocalDateTimeFromUtc(SettingUtil.GetLastUnautoTipsTime(socialMainKey)).ToString("yyyy-MM-dd");

        EnemyProxy eneProxy = AppFacade.Instance.RetrieveProxy(EnemyProxy.NAME) as EnemyProxy;
        if (trace)
        {
            // Compares local calendar days as yyyy-MM-dd strings built from server time and from
            // the time stored for UI_Social. On the same day the trace request goes straight out.
            // Otherwise a confirmation box with a toggle is shown, and only its right button sends
            // the request.
            if (curDayStr == lastDayStr)
            {
                eneProxy.SendTrace(EnemyInfo.uid, true);
            }
            else
            {
                MessageBoxCallback callback = new MessageBoxCallback();
                callback.title = I18nCfg.GetI18nWithLang("txt_trace_title_open_trace");
                callback.content = I18nCfg.GetI18nWithLang("txt_trace_revenge");
                callback.hasTog = true;
                callback.openFromUIName = socialMainKey;
                callback.leftBtnCb = () =>
                {
                };

                callback.rightBtnCb = () =>
                {
                    eneProxy.SendTrace(EnemyInfo.uid, true);
                };

                UIMgr.Instance.Show<MessageBoxView>(callback);
            }
        }
        else
        {
            // Untracing is sent without confirmation.
            eneProxy.SendTrace(EnemyInfo.uid, false);
        }
    }

    public void Awake()
    {
        BindWidgets();
    }
}
