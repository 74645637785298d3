/*
 * Scrolls one banner message at a time leftward across the notice text, and hides itself when the
 * proxy queue runs dry. An endless DOTween sequence started in Awake calls UpdateTime on every
 * update. m_s holds the distance still to travel, and a negative value means a new message is
 * needed. Active resets m_s to -1, so each opening starts by fetching.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Hall;

//飘窗
public class MarqueeView : UIView
{
    private Text m_txtContent;

    /// <summary>
    /// True during the short pause after new text is set; UpdateTime neither moves nor fetches
    /// until it clears.
    /// </summary>
    private bool m_isRunAct = false;

    Vector3 m_endPos = Vector3.zero;
    Vector3 m_pos = Vector3.zero;

    float m_s = -1;
    public MarqueeView() : base(UIType.PopMsg, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_Notice";
        UIPath = PathUtil.GetUIPath(UIName);
        AppFacade.Instance.RegisterCommand(NotiConst.COMMAND_MARQUEE, typeof(MarqueeViewCommand));
    }

    void ActiveUpdate()
    {
        Sequence s = DOTween.Sequence();
        s.SetLoops(-1);
        s.OnUpdate(() =>
        {
            UpdateTime();
        });
    }
    void UpdateTime()
    {
        if (isActive() == false || m_isRunAct == true)
            return;

        if(m_s < 0)
        {
            var proxy = AppFacade.Instance.RetrieveProxy(MarqueeProxy.NAME) as MarqueeProxy;
            SystemMessage message = proxy.GetMessage(MgrHelper.Game.State);
            if (message == null)
            {
                Hide();
                return;
            }

            // The text is reset to its bound starting position before the pause starts.
            LanguageVo langVo = AnnounceCfg.GetDesc(message);
            UIHelper.SetText(m_txtContent, langVo);
            m_txtContent.transform.localPosition = new Vector3(m_pos.x, m_pos.y, m_pos.z);
            m_isRunAct = true;
            Sequence s = DOTween.Sequence();
            s.AppendInterval(0.04f);
            s.OnComplete(() =>
            {
                m_isRunAct = false;
                // The travel distance is the gap from the start x to the end marker, plus the text
                // width, plus 25. With start 400, end -400 and width 300 that is 1125; the 2.6
                // step uses it up in 433 updates, and the next fetch follows.
                m_s = m_pos.x - m_endPos.x + m_txtContent.preferredWidth + 25;
            });
            return;
        }

        //子公告栏开始移动
        Vector3 curPos = m_txtContent.transform.localPosition;
        // Each update moves the text a fixed 2.6 units left, whatever the frame time.
        float dis = (2.6f);
        m_s -= dis;
        m_txtContent.transform.localPosition = new Vector3(curPos.x - dis, curPos.y, curPos.z);        
}

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        AppFacade.Instance.SendNotification(NotiConst.COMMAND_MARQUEE, this);
        BindWidgets();
        ActiveUpdate();
    }

    private void BindWidgets()
    {
        var tmp = GoHelper.Get<Transform>(transform, "node_pos");
        m_endPos = tmp.transform.localPosition;
        m_txtContent = GoHelper.Get<Text>(transform, "txt_notice");
        m_pos = m_txtContent.transform.localPosition;
    }

    public override void Active()
    {
        base.Active();
        m_s = -1;
        m_isRunAct = false;

    }

    public override void Refresh()
    {
        base.Refresh();
        
    }

    public override void Hide()
    {
        base.Hide();
    }
    
    public override void OnkeyDownBack()
    {
    }
}
