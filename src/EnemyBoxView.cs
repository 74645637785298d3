/*
 * Shows a revenge-chance prompt for the EnemyFightNotice passed in as the view's Data. It has a
 * cancel button that counts down from 20 seconds and a fight button. Widgets are bound once in
 * Awake. Active reads the notice, fills the texts and starts the countdown, and hides at once when
 * no notice was given. Choosing fight hides the box and then checks the notice's zone: it sends
 * the fight through EnemyProxy, shows a red tip, or first opens CoinLessView, whose callback sends
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class EnemyBoxView : UIView
{

    private Text m_title;
    private Text m_content;
    private TextMeshProUGUI m_coinNum;

    private TextMeshProUGUI m_cancelTitle;
    /// <summary>
    /// Set in InitData on each Active. The fight paths read uid, roomKey and zone from it after
    /// Hide, which leaves this private field alone.
    /// </summary>
    private EnemyFightNotice m_callback;

    public EnemyBoxView() : base(UIType.Normal, UIMode.HideOther, UICollider.Normal)
    {
        UIName = "UI_EnemiesBox";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    private void BindWidgets()
    {
        m_title = GoHelper.Get<Text>(transform, "txt_title");
        m_content = GoHelper.Get<Text>(transform, "txt_content_1");
        m_coinNum = GoHelper.Get<TextMeshProUGUI>(transform, "txt_own_num");
        UIHelper.SetText(m_title, I18nCfg.GetI18n("txt_trace_title_revenge_chance"));

        Button leftBtn = GoHelper.Get<Button>(transform, "btn_left");
        m_cancelTitle = GoHelper.Get<TextMeshProUGUI>(leftBtn, "txt_title");
        leftBtn.onClick.AddListener(() =>
        {
            Hide();
        });

        Button rightBtn = GoHelper.Get<Button>(transform, "btn_right");
        rightBtn.onClick.AddListener(() =>
        {
            Hide();
            SendFight();
        });
    }

    private void SendFight(int uid, int roomKey)
    {
        EnemyProxy proxy = AppFacade.Instance.RetrieveProxy(EnemyProxy.NAME) as EnemyProxy;
        proxy.SendFight(uid, roomKey);
    }

    private void SendFight()
    {
        SelectZoneProxy zoneProxy = AppFacade.Instance.RetrieveProxy(SelectZoneProxy.NAME) as SelectZoneProxy;
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        EnemyProxy eneProxy = AppFacade.Instance.RetrieveProxy(EnemyProxy.NAME) as EnemyProxy;

        // The canEnter result picks the branch: -1 shows an invalid-zone tip and 0 sends the fight
        // at once. A positive value, e.g. 500, becomes the CoinFill amount, and CoinFill's
        // callback sends the fight. Any other negative value does nothing.
        int v = zoneProxy.canEnter((enZoneId)m_callback.zone);
        if (v == -1)
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_zone_valid"));
        }
        else if (v == 0)
        {
            SendFight(m_callback.uid, m_callback.roomKey);
        }
        else if (v > 0)
        {
            UIMgr.Instance.Show<CoinLessView>(new CoinFill((long)v, () =>
            {
                SendFight(m_callback.uid, m_callback.roomKey);
                Sequence mySequence = DOTween.Sequence();

                // Waits one second after sending the fight before asking UserProxy for fresh user
                // info.
                mySequence.AppendInterval(1);
                mySequence.OnComplete(() =>
                {
                    userProxy.SendMeImportantInfo();
                });
            }), false);
        }
    }

    private bool InitData()
    {
        m_callback = (EnemyFightNotice)Data;
        if (m_callback == null)
        {
            return false;
        }
        return true;
    }

    private void AddClock(int clocktime)
    {
        // When the box is shown again, the TimerHelper already on the label is reused, so the
        // component and its "({0})" format are only added the first time. The callbacks below are
        // reassigned on every call.
        TimerHelper clocker = m_cancelTitle.GetComponent<TimerHelper>();
        if (clocker == null)
        {
            LanguageVo len = MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_cancel"), "({0})"); ;
            clocker = m_cancelTitle.gameObject.AddComponent<TimerHelper>();
            clocker.m_content = len;
        }
        clocker.SetFormatType(enTimerFormatType.Second_TextMeshPro);
        clocker.SetBegin(clocktime);
        clocker.SecondCallback = (time) =>
        {
        };
        clocker.OverCallback = () =>
        {
            Hide();
        };
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        BindWidgets();
    }

    public override void Active()
    {
        base.Active();

        if (!InitData())
        {
            Hide();
            return;
        }

        // Countdown length in seconds. For example, 20 puts "(20s)" after the cancel text before
        // the timer starts, and the timer hides the box when it runs out.
        int time = 20;

        LanguageVo cancelTitle = MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_cancel"), "(" + time + "s)");
        LanguageVo content = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_trace_find_rival"), m_callback.profile.name);

        UIHelper.SetText(m_cancelTitle, cancelTitle);
        UIHelper.SetText(m_content, content);
        UIHelper.SetText(m_coinNum, m_callback.profile.coin.ToString());
        AddClock(time);
    }

    public override void Refresh()
    {
        base.Refresh();

    }

    public override void Hide()
    {
        base.Hide();
    }

}
