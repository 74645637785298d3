/*
 * Shows one rotating hint bubble at a time, taking its text and click action from a list of keyed
 * tips. OnInit fills m_tips in one of two ways: a greeting based on the last login time, or, after
 * returning from a game, task and reward state read through proxies. Update then cycles through
 * the list by server time. Each tip stays visible for m_duration seconds through a DOTween
 * sequence, followed by a hidden gap of m_interval seconds. OnAdd and OnRemove keep the tip on
 * screen in step with a rebuilt list.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BubbleView : MonoBehaviour
{
    /// <summary>
    /// Starts true, so calling OnInit() with no argument builds the login greeting.
    /// </summary>
    bool m_bLogin = true;
    List<BubbleContent> m_tips = new List<BubbleContent>();

    /// <summary>
    /// Seconds of server time after Start before the first bubble may appear.
    /// </summary>
    const int m_delay = 10; 
    const int m_duration = 20;
    /// <summary>
    /// Hidden gap after a bubble hides, so a new bubble starts every m_duration + m_interval = 40
    /// seconds.
    /// </summary>
    const int m_interval = 20;
    int m_nextTime = 0;
    /// <summary>
    /// Grows without bound and is reduced modulo the tip count when used, so it stays in range
    /// after the list is rebuilt with a different length.
    /// </summary>
    int m_nIndex = 0;
    Sequence m_seq;
    /// <summary>
    /// Tip on screen, or null while hidden; OnAdd and OnRemove match against its Key.
    /// </summary>
    BubbleContent m_curShowTips;

    Transform m_content;
    Image m_bg;
    Text m_txt;
    Button m_btn;

    void Start()
    {
        // m_content and m_btn come from the same child, so hiding m_content also hides the button.
        m_content = GoHelper.Get<Transform>(transform, "btn_bubble");
        m_btn = GoHelper.Get<TButton>(transform, "btn_bubble");
        m_bg = GoHelper.Get<Image>(transform, "img_bg_bubble");
        m_txt = GoHelper.Get<Text>(transform, "txt_content");

        m_nextTime = TJTimeMgr.Instance.GetServerTime() + m_delay;
        m_nIndex = 0;
        m_content.gameObject.SetActive(false);
    }

    /// <summary>
    /// Listeners are removed first, so a click runs only the current tip's action; a key not listed
    /// leaves the button with no listener.
    /// </summary>
    void InitButtonEvent(string key) {
        if (m_btn == null) {
            Debug.Log("Bubble View lost Btn");
            return;
        }

        m_btn.onClick.RemoveAllListeners();
        switch (key) {
            case "first_login":
            case "morning_login":
            case "nooning_login":
            case "afternoon_login":
            case "night_login":
                m_btn.onClick.AddListener(delegate () {
                    MgrHelper.Sound.PlayOnClick();
                    AppFacade.Instance.SendNotification("VIEW_HALL_QUICK_PLAY");
				});

                break;

            case "task":
            case "daily_gift":
                m_btn.onClick.AddListener(delegate ()
                {
                    MgrHelper.Sound.PlayOnClick();
                    UIMgr.Instance.Show<TaskView>();
                });

                break;

            case "online_reward":
                m_btn.onClick.AddListener(delegate () {
                    MgrHelper.Sound.PlayOnClick();
                    UIMgr.Instance.Show<BoonView>(enBoonTab.OnlineReward);
                });

                break;

            case "login_reward":
                m_btn.onClick.AddListener(delegate () {
                    MgrHelper.Sound.PlayOnClick();
                    UIMgr.Instance.Show<BoonView>(enBoonTab.LoginReward);
                });

                break;
        }
    }

    /// <summary>
    /// All tips are dropped here, so after re-enabling nothing shows until OnInit runs again.
    /// </summary>
    void OnDisable()
    {
        m_tips.Clear();
        m_content.gameObject.SetActive(false);
        m_curShowTips = null;

        if (m_seq != null)
        {
            // Kill(false) stops without running OnComplete; the bubble is already hidden above.
            m_seq.Kill(false);
        }
    }

    void Update()
    {
        if (m_tips.Count == 0)
        {
            return;
        }

        int time = TJTimeMgr.Instance.GetServerTime();
        // Strictly greater: with m_delay = 10, the first bubble appears on the first frame more
        // than 10 seconds after Start.
        if (time > m_nextTime)
        {
            m_nextTime = time + m_duration + m_interval;
            if (m_tips.Count > 0)
            {
                Debug.Log("--------- m_bubbleView 11111");

                // Example: with 3 tips and m_nIndex = 4, tip 1 is shown, and the next cycle shows
                // tip 2.
                int nIndex = m_nIndex % m_tips.Count;
                BubbleContent bc = m_tips[nIndex];
                m_curShowTips = bc;
                InitButtonEvent(m_curShowTips.Key);    

                m_content.gameObject.SetActive(true);
                UIHelper.SetText(m_txt, bc.Desc);

                // The sequence acts only as a timer that hides the bubble after m_duration
                // seconds.
                m_seq = DOTween.Sequence();
                m_seq.AppendInterval(m_duration);
                m_seq.OnComplete(delegate()
                {
                    m_content.gameObject.SetActive(false);
                    m_curShowTips = null;
                });
                m_nIndex++;
            }
        }
    }

    public void OnInit(bool bLogin) {
        m_bLogin = bLogin;
        OnInit();
    }

    public void OnInit()
    {
        if (m_bLogin)
        {
            OnLogin();
        } else {
            OnGameToHall(); 
        }
    }

    /// <summary>
    /// Builds at most one greeting; a login on the same local day as the saved one leaves the list
    /// empty, so no bubble appears.
    /// </summary>
    void OnLogin()
    {
        m_tips.Clear();
        int lastLoginTime = SettingUtil.GetLastLoginTime();
        if (lastLoginTime == 0) {
            BubbleContent bc = new BubbleContent();
            bc.Key = "first_login";
            bc.Desc = BubbleCfg.GetDesc(bc.Key);
            m_tips.Add(bc);
            return;
        }
         
        System.DateTime lastLoginDate = TimeHelper.GetLocalDateTimeFromUtc(lastLoginTime);
        System.DateTime now = System.DateTime.Now;
        if (lastLoginDate.Year == now.Year && lastLoginDate.Month == now.Month && lastLoginDate.DayOfYear == now.DayOfYear)
        {
            return;
        }

        // Hour bands are 5–10 morning, 11–13 noon and 14–18 afternoon, with everything else night;
        // for example, 04:30 falls to night.
        if (now.Hour >= 5 && now.Hour < 11)
        {
            BubbleContent bc = new BubbleContent();
            bc.Key = "morning_login";
            bc.Desc = BubbleCfg.GetDesc(bc.Key);
            m_tips.Add(bc);
        }
        else if (11 <= now.Hour && now.Hour < 14)
        {
            BubbleContent bc = new BubbleContent();
            bc.Key = "nooning_login";
            bc.Desc = BubbleCfg.GetDesc(bc.Key);
            m_tips.Add(bc);
        }
        else if (now.Hour >= 14 && now.Hour < 19)
        {
            BubbleContent bc = new BubbleContent();
            bc.Key = "afternoon_login";
            bc.Desc = BubbleCfg.GetDesc(bc.Key);
            m_tips.Add(bc);
        }
        else
        {
            BubbleContent bc = new BubbleContent();
            bc.Key = "night_login";
            bc.Desc = BubbleCfg.GetDesc(bc.Key);
            m_tips.Add(bc);
        }
    }

    /// <summary>
    /// Swaps in the fresh tip of the same key and updates its text in place, for example a new task
    /// count, without restarting its display time.
    /// </summary>
    void OnAdd(BubbleContent con) {
        if (m_curShowTips != null && con.Key == m_curShowTips.Key)
        {
            m_curShowTips = con;
            UIHelper.SetText(m_txt, con.Desc);
        }
    }

	/// <summary>
	/// Ends a showing tip that no longer applies and brings the next bubble forward to 5 seconds
	/// from now.
	/// </summary>
	void OnRemove(string txtKey) {
        if (m_curShowTips != null && txtKey == m_curShowTips.Key)
        {
            m_curShowTips = null;
            if (m_seq != null)
            {
                // Kill(true) completes the sequence first, so its OnComplete hides the bubble.
                m_seq.Kill(true);
            }
            m_nextTime = TJTimeMgr.Instance.GetServerTime() + 5;
        }
    }

	/// <summary>
	/// Tips are added in a fixed order: task, daily_gift, online_reward, login_reward. Each check
	/// either adds and refreshes its tip or removes it from the screen.
	/// </summary>
	void OnGameToHall() {
        m_tips.Clear();

        TaskProxy taskProxy = AppFacade.Instance.RetrieveProxy(TaskProxy.NAME) as TaskProxy;
        if (taskProxy != null)
        {
            int taskCount = 0;
            List<TaskVo> taskList = taskProxy.GetTaskList();
			foreach (TaskVo item in taskList) {
				enTaskStatus status = taskProxy.GetTaskStatus(item);
                // Example: statuses lock, rewarded, other, other give a count of 2.
                if (status == enTaskStatus.enLock || status == enTaskStatus.enRewarded) {
                    continue;
                }
                taskCount++;
			}
            if (taskCount > 0) {
                BubbleContent bc = new BubbleContent();
                bc.Key = "task";
                bc.Desc = MultLanguageUtil.Format(BubbleCfg.GetDesc(bc.Key), taskCount);
                m_tips.Add(bc);

                OnAdd(bc);
			} else {
                OnRemove("task");                
            }
        }

        if (taskProxy != null) { // 每日宝箱
            if (taskProxy.BoxOpenableNum() > 0)
            {
                BubbleContent bc = new BubbleContent();
                bc.Key = "daily_gift";
                bc.Desc = BubbleCfg.GetDesc(bc.Key);
                m_tips.Add(bc);
                OnAdd(bc);
            }
            else {
                OnRemove("daily_gift");
            }
        }
          
        // A missing BoonProxy takes both else branches, removing either reward bubble if it is
        // showing.
        BoonProxy boonProxy = AppFacade.Instance.RetrieveProxy(BoonProxy.NAME) as BoonProxy;
        if (boonProxy != null && boonProxy.IsRewardableOnline())
        {
            BubbleContent bc = new BubbleContent();
            bc.Key = "online_reward";
            bc.Desc = BubbleCfg.GetDesc(bc.Key);
            m_tips.Add(bc);
            OnAdd(bc);

        } else {
            OnRemove("online_reward");
        }

		if (boonProxy != null && boonProxy.IsRewardableLogin())
        {
			BubbleContent bc = new BubbleContent();
			bc.Key = "login_reward";
			bc.Desc = BubbleCfg.GetDesc(bc.Key);
			m_tips.Add(bc);
			OnAdd(bc);
		} else {
			OnRemove("login_reward");
		}
	}
}
