/*
 * Drives the cup race page. Named widgets are bound once in Awake; on each Active the view asks
 * CupProxy for fresh data and paints panels, buttons, schedule text and a countdown from the
 * proxy's current stage, the player's race record and the server race config. Most refresh methods
 * read the stage (Closed, KnockoutRace, SeedRace, FinalRace) and toggle panels or buttons to match
 * it. ShowRaceInfo stores the race time list in m_raceTime and the countdown target in m_time. The
 * looping ticker from ActiveUpdate reads m_time and the join checks read m_raceTime, so
 * ShowRaceInfo must run before either. When the countdown hits zero inside a race window, the
 * ticker requests fresh data once, guarded by hasRefreshData.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 奖杯赛页面
/// </summary>
public class CupView : UIView
{
    // 避免多次请求
    private bool hasRefreshData = false;
    //左边列表
    private Transform m_panRole;

    private Transform m_panRaceTips;
    private Image m_imgSign;
    private Image m_imgOut;
    Text m_txtResult;
    private TButton m_btnCheck;

    //奖杯赛普通
    private Transform m_panNormal;
    Text m_txtIntegralNum;
    Text m_txtIntegralRank;
    Text m_txtIntegralRankNum;
    Text m_txtIntegralDesc;

    //奖杯赛决赛
    private Transform m_panFinal;
    Text m_txtPerkin;
    Text m_txtCoinRank;
    Text m_txtCoinNum;
    Text m_txtCoinDesc;

    //奖杯赛比赛中
    private Transform m_panRace;
    TextMeshProUGUI m_txtRaceTile;
    TextMeshProUGUI m_txtRaceTime;
    Text m_txtRaceDesc;
    TextMeshProUGUI m_txtRaceCountDownDesc;
    /// <summary>
    /// Six digit slots of the countdown, filled left to right with the digits UpdateTime extracts;
    /// BindWidgets finds them as txt_countdown_1 through txt_countdown_6.
    /// </summary>
    Text[] m_txtRaceCountDown;
    Text m_txtDay;
    Text m_txtHour;
    Text m_txtSecond;
    
    private TButton m_btnSponsor;
    private TButton m_btnTop100;
    private TButton m_btnTop10;
    private TButton buyTop1Btn;
    private TButton m_btnJoin;
    Sprite sponsorBtnNormalSpt;
    Sprite sponsorBtnFadeSpt;
    TextMeshProUGUI m_txtBtnSponsor;
    TextMeshProUGUI m_txtBtnJoin;

    //奖杯赛比赛结束
    private Transform m_panRaceOver;
    Transform[] m_nodeRole;
    CupRank3Item[] cupRank3Item;

    private Transform[] m_nodeTitle;
    private Transform[] m_txtNameBg;
    Text[] m_txtPlayerName;
    Transform[] m_panPlace;

    Text m_txtNextCupRace;

    /// <summary>
    /// Looping DOTween sequence that calls UpdateTime on each update; created once by ActiveUpdate
    /// and killed and cleared in Hide.
    /// </summary>
    private Sequence m_seq;
    /// <summary>
    /// Server time in seconds that the countdown runs toward; set by ShowRaceInfo.
    /// </summary>
    private int m_time;
    private int m_frequencyTime;
    /// <summary>
    /// Flat list of race times in seconds from ShowRaceInfo, read in pairs: even indices are window
    /// starts, odd indices window ends. The Closed stage stores [0, 0].
    /// </summary>
    private List<int> m_raceTime;

    /// <summary>
    /// The arrays are sized here because BindWidgets fills them by index: six countdown digits and
    /// three podium places. CupCommand is registered under COMMAND_CUP before Awake sends that
    /// notification with this view.
    /// </summary>
    public CupView() : base(UIType.Normal, UIMode.HideOther, UICollider.None)
    {
        UIName = "UI_Cup";
        UIPath = PathUtil.GetUIPath(UIName);

        m_txtRaceCountDown = new Text[6];
        m_nodeRole = new Transform[3];
        m_txtNameBg = new Transform[3];
        m_nodeTitle = new Transform[3];
        m_txtPlayerName = new Text[3];
        m_panPlace = new Transform[3];

        AppFacade.Instance.RegisterCommand("COMMAND_CUP", typeof(CupCommand));
    }
    
    /// <summary>
    /// Refreshes the player panel and the race panel from current proxy data. If UpdateTime set
    /// hasRefreshData for a zero-countdown request, it is cleared two seconds after this call;
    /// until then UpdateTime won't send another request.
    /// </summary>
    public void ShowInfo()
    {
        ShowSelfInfo();
        ShowRaceInfo();
        if (hasRefreshData)
        {
            TJScheduleMgr.Instance.RunAfterTime(2, () =>
            {
                hasRefreshData = false; // 2秒后可重新刷新
            });
        }
    }

    /// <summary>
    /// Clears the role anchor before instantiating the player's role model so repeated Active calls
    /// don't stack models; the model is placed at the anchor's origin with unit scale.
    /// </summary>
    private void ShowRole()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        GoHelper.ClearChild(m_panRole);

        var go = PathUtil.GetRole(RoleCfg.GetRole(userProxy.UserInfo.role).animator);
        go.transform.SetParent(m_panRole);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Chooses between the final panel and the normal panel, then fills both with score and rank.
    /// The panel choice follows the stage derived from the player's own status, while the rank dash
    /// and the description follow the cup's current stage.
    /// </summary>
    private void ShowSelfInfo()
    {
        CupProxy proxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;

        enCupRaceStage currentStage = proxy.m_cupRaceStage;
        CupRaceMyInfo raceMyInfo = proxy.m_raceMyInfo;
        enCupRaceStage infoStage = proxy.GetRaceStage(raceMyInfo.status);

        // The final panel shows when the player's own record is in the final or when the whole cup
        // has closed; otherwise the normal points panel shows.
        if (infoStage == enCupRaceStage.FinalRace || currentStage == enCupRaceStage.Closed)
        {
            m_panFinal.gameObject.SetActive(true);
            m_panNormal.gameObject.SetActive(false);
        }
        else
        {
            m_panFinal.gameObject.SetActive(false);
            m_panNormal.gameObject.SetActive(true);
        }

        //排名描述
        if (infoStage == enCupRaceStage.SeedRace)
        {
            LanguageVo languageVo = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_server_rank"), raceMyInfo.param);
            UIHelper.SetText(m_txtIntegralRank, languageVo);
        }
        else
        {
            LanguageVo languageVo = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_server_rank"), raceMyInfo.param);
            UIHelper.SetText(m_txtIntegralRank, languageVo);
        }

        int rank = raceMyInfo.rank;

        // The check button, which sends a message board request, is offered from the seed race
        // stage upward, going by the enum's ordering.
        if (infoStage >= enCupRaceStage.SeedRace)
        {
            m_btnCheck.gameObject.SetActive(true);
        }
        else
        {
            m_btnCheck.gameObject.SetActive(false);
        }

        int score = proxy.GetScore();
        UIHelper.SetText(m_txtIntegralNum, score.ToString());

        // During the final, both rank fields show a dash instead of the stored rank.
        if (currentStage == enCupRaceStage.FinalRace)
        {
            //决赛
            m_txtIntegralRankNum.text = "-";
            m_txtCoinRank.text = "-";
        }
        else
        {
            UIHelper.SetText(m_txtIntegralRankNum, rank.ToString());
            UIHelper.SetText(m_txtCoinRank, rank.ToString());
        }

        // goldScore fills the final panel's perkin field, while both panels show the same GetScore
        // value.
        UIHelper.SetText(m_txtPerkin, raceMyInfo.goldScore.ToString());
        UIHelper.SetText(m_txtCoinNum, score.ToString());

        ShowGrade(proxy, currentStage);
        ShowScoreDesc(proxy, currentStage, raceMyInfo.rank, raceMyInfo.riseRankScore);
    }

    /// <summary>
    /// Sets the result label and at most one badge. Both badges are hidden first; the sign-up badge
    /// then shows for players who never signed up, and the out badge for eliminated players. Only a
    /// signed-up, still-active player in an open cup sees the current-grade label; every other case
    /// shows the final-grade label.
    /// </summary>
    private void ShowGrade(CupProxy proxy, enCupRaceStage stage)
    {
        LanguageVo languageVoNow = I18nCfg.GetI18n("txt_current_grade");
        LanguageVo languageVoFinal = I18nCfg.GetI18n("txt_final_grade");

        m_imgSign.gameObject.SetActive(false);
        m_imgOut.gameObject.SetActive(false);
        if (stage == enCupRaceStage.Closed)
        {
            UIHelper.SetText(m_txtResult, languageVoFinal);
        }
        else
        {
            if (proxy.IsSignUp())
            {
                if (proxy.IsOut())
                {
                    UIHelper.SetText(m_txtResult, languageVoFinal);
                    m_imgOut.gameObject.SetActive(true);
                }
                else
                {
                    //当前级别
                    UIHelper.SetText(m_txtResult, languageVoNow);
                }
            }
            else
            {
                UIHelper.SetText(m_txtResult, languageVoFinal);
                m_imgSign.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Builds one description shared by the normal and final panels. Closed cups and rank 0 leave
    /// it as an empty LanguageVo, and Closed is tested first, so even rank 1 gets no text once the
    /// cup ends. Rank 1 gets its own text. Otherwise riseRankScore fills the gap-to-previous-rank
    /// text, with a different key in the final. Example: rank 5 in the knockout with riseRankScore
    /// 120 formats txt_integral_over_pre_rank with 120.
    /// </summary>
    private void ShowScoreDesc(CupProxy proxy, enCupRaceStage stage, int rank, int riseRankScore)
    {
        LanguageVo languageVo = new LanguageVo();

        if (stage == enCupRaceStage.Closed || rank == 0)
        {
        }
        else if (rank == 1)
        {
            languageVo = I18nCfg.GetI18n("txt_cup_rank_one");
        }
        else if (stage == enCupRaceStage.FinalRace)
        {
            languageVo = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_birkin_over_pre_rank"), riseRankScore);
        }
        else
        {
            languageVo = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_integral_over_pre_rank"), riseRankScore);
        }
        UIHelper.SetText(m_txtIntegralDesc, languageVo);
        UIHelper.SetText(m_txtCoinDesc, languageVo);
    }

    /// <summary>
    /// Works out which panels show, the race time list for the current stage and the countdown
    /// target, then refreshes the schedule text, the advance-rank note and every action button.
    /// riseRank stays 0 for the final and for Closed, which makes ShowRaceRank show the buy-top-one
    /// text.
    /// </summary>
    private void ShowRaceInfo()
    {
        CupProxy proxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        CupRaceServVo raceCfg = servCfgProxy.Cfg.cupRace.GetCupRace(proxy.m_typeId);
        int riseRank = 0;
        List<int> raceTime = new List<int>();

        enCupRaceStage currentStage = proxy.m_cupRaceStage;

        m_panRaceTips.gameObject.SetActive(currentStage != enCupRaceStage.Closed);
        m_panRace.gameObject.SetActive(currentStage != enCupRaceStage.Closed);
        m_panRaceOver.gameObject.SetActive(currentStage == enCupRaceStage.Closed);
        if (currentStage == enCupRaceStage.Closed)
        {
            //奖杯赛结束
            ShowTop3();
            // Closed stores a single [0, 0] pair, so later code that reads the first entry, the
            // last entry or pairs of entries still finds values.
            raceTime.Add(0);
            raceTime.Add(0);
        }
        else if (currentStage == enCupRaceStage.KnockoutRace)
        {
            raceTime.AddRange(proxy.m_knockoutRace.raceDateline);
            riseRank = raceCfg.knockoutRace.riseInRank;
        }
        else if (currentStage == enCupRaceStage.SeedRace)
        {
            raceTime.AddRange(proxy.m_seedRace.raceDateline);
            riseRank = raceCfg.seedRace.riseInRank;
            int seedRaceTimeMin = proxy.m_seedRace.raceDateline[0];
            int seedRaceTimeMax = proxy.m_seedRace.raceDateline[1];
        }
        else if (currentStage == enCupRaceStage.FinalRace)
        {
            raceTime.AddRange(proxy.m_finalRace.raceDateline);
        }
        m_raceTime = raceTime;
        LanguageVo languageVo = new LanguageVo();
        m_time = 0;
        if (proxy.IsInRaceTime(TJTimeMgr.Instance.GetServerTime(), currentStage))
        {
            languageVo = I18nCfg.GetI18n("txt_cup_contnt1");
            if (currentStage == enCupRaceStage.FinalRace)
            {
                languageVo = I18nCfg.GetI18n("txt_cup_contnt2");
            }
            // Inside a race window the countdown targets the last deadline, which is the close of
            // the final window. Outside a window it targets the next window's start. The Closed stage
            // gets [0,0], so its countdown is already at or past zero.
            m_time = raceTime[raceTime.Count - 1];
        }
        else
        {
            languageVo = I18nCfg.GetI18n("txt_cup_contnt3");
            if (currentStage == enCupRaceStage.FinalRace)
            {
                languageVo = I18nCfg.GetI18n("txt_cup_contnt4");
            }
            // Outside a window the target is the first start later than now. Example: times [100,
            // 200, 300, 400] at now 250: index 0 holds 100, which is not later; index 2 holds 300,
            // so m_time becomes 300. If every start has passed, the default raceTime[0] stays and
            // the countdown shows zeros.
            m_time = raceTime[0];
            int nowTime = TJTimeMgr.Instance.GetServerTime();
            for (int i = 0; i < raceTime.Count; i += 2)
            {
                if (raceTime[i] > nowTime)
                {
                    m_time = raceTime[i];
                    break;
                }
            }
        }
        UIHelper.SetText(m_txtRaceCountDownDesc, languageVo);
        LanguageVo raceName = GetRaceName(proxy.m_cupRaceStage);
        UIHelper.SetText(m_txtRaceTile, raceName);
        // ShowRaceTime receives the same list that was just stored in m_raceTime.
        ShowRaceTime(raceTime);
        ShowRaceRank(riseRank, currentStage);

        DealBtnSponsor(currentStage);
        DealBtnJoin(proxy, currentStage);
        DealBtnBuyTop1(proxy, currentStage);
        DealBtnTop10(proxy, currentStage);
        DealBtnTop100(proxy, currentStage);
    }

	/// <summary>
	/// In the knockout stage, looks up the sponsor config for the player's next aid use, aidUsedNum
	/// + 1; in every other stage it returns at once.
	/// </summary>
	private void ShowSponsorPan()
	{
		ServCfgProxy proxy       = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        CupProxy     cupProxy    = AppFacade.Instance.RetrieveProxy(CupProxy.NAME)    as CupProxy;
		CupRaceServCfg raceCfg = proxy.Cfg.cupRace;
		CupRaceServVo raceServ = raceCfg.GetCupRace(cupProxy.m_typeId);

		enCupRaceStage currentStage = cupProxy.m_cupRaceStage;
		CupRaceSponsor sponsorCfg = null;
		CupRaceMyInfo	info = cupProxy.m_raceMyInfo;

		if (currentStage == enCupRaceStage.KnockoutRace)
		{
			sponsorCfg = raceCfg.GetCupRaceSponsor(raceServ.knockoutRace.aid, info.aidUsedNum + 1);
		}
		else
		{
			return;
		}

    }

	/// <summary>
	/// Shows the sponsor button only in the knockout or seed stage and only inside a race window.
	/// It is clickable only for a signed-up, not eliminated player whose score is zero or less. In
	/// every other case it gets the fade sprite and gray material and no click listener.
	/// </summary>
	private void DealBtnSponsor(enCupRaceStage stage)
    {
        CupProxy proxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;

        // Listeners are removed on every refresh so repeated calls never stack OnClickSponsor
        // handlers.
        m_btnSponsor.onClick.RemoveAllListeners();
        if (stage == enCupRaceStage.KnockoutRace || stage == enCupRaceStage.SeedRace)
        {
            if (proxy.IsInRaceTime(TJTimeMgr.Instance.GetServerTime(), stage))
            {
                m_btnSponsor.gameObject.SetActive(true);

                if (proxy.GetScore() > 0 || proxy.IsOut() || !proxy.IsSignUp())
                {
                    m_btnSponsor.image.sprite = sponsorBtnFadeSpt;
                    m_btnSponsor.image.material = PathUtil.GetGrayMaterial();
                    m_btnSponsor.interactable = false;
                }
                else
                {
                    m_btnSponsor.image.sprite = sponsorBtnNormalSpt;
                    m_btnSponsor.image.material = null;
                    m_btnSponsor.onClick.AddListener(OnClickSponsor);
                    m_btnSponsor.interactable = true;
                }
            }
            else
            {
                m_btnSponsor.gameObject.SetActive(false);
            }
        }
        else
        {
            m_btnSponsor.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// The top-10 button appears only in the final stage and only before the first final start
    /// time, raceDateline[0].
    /// </summary>
    private void DealBtnTop10(CupProxy proxy, enCupRaceStage stage)
    {
        if (stage == enCupRaceStage.FinalRace)
        {
            if (TJTimeMgr.Instance.GetServerTime() < proxy.m_finalRace.raceDateline[0])
            {
                //决赛还未开始
                m_btnTop10.gameObject.SetActive(true);
            }
            else
            {
                //决赛已经开始
                m_btnTop10.gameObject.SetActive(false);
            }
        }
        else
        {
            m_btnTop10.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same rule as DealBtnTop10, applied to the seed stage and its top-100 button.
    /// </summary>
    private void DealBtnTop100(CupProxy proxy, enCupRaceStage stage)
    {
        if (stage == enCupRaceStage.SeedRace)
        {
            if (TJTimeMgr.Instance.GetServerTime() < proxy.m_seedRace.raceDateline[0])
            {
                //100强赛还未开始
                m_btnTop100.gameObject.SetActive(true);
            }
            else
            {
                //100强赛已经开始
                m_btnTop100.gameObject.SetActive(false);
            }
        }
        else
        {
            m_btnTop100.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The buy-top-one button depends on the final stage alone, with no time check.
    /// </summary>
    private void DealBtnBuyTop1(CupProxy proxy, enCupRaceStage stage)
    {
        if (stage == enCupRaceStage.FinalRace)
        {
            //决赛显示
            buyTop1Btn.gameObject.SetActive(true);
        }
        else
        {
            buyTop1Btn.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Turns the join button into either a join button or a sign-up button. Signed-up players, and
    /// every stage after the knockout, get the join text and an OnClickJoin handler. Players who
    /// are not signed up in the knockout get a sign-up button, which stays visible only inside a
    /// race window.
    /// </summary>
    private void DealBtnJoin(CupProxy proxy, enCupRaceStage stage)
    {
        //参加比赛
        m_btnJoin.gameObject.SetActive(true);

        m_btnJoin.onClick.RemoveAllListeners();
        
        {
            if (proxy.IsSignUp() || stage > enCupRaceStage.KnockoutRace)
            {
                // The default of 999 outside the final makes OnClickJoin's leftCount > 0 test
                // pass.
                int leftCount = 999;
                LanguageVo languageVoJoin = I18nCfg.GetI18n("txt_cup_join");
                UIHelper.SetText(m_txtBtnJoin, languageVoJoin);

                if (stage == enCupRaceStage.FinalRace)
                {
                    ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
                    CupRaceServVo raceCfg = servCfgProxy.Cfg.cupRace.GetCupRace(proxy.m_typeId);
                    // In the final, the count left is the config limit minus the used count held
                    // in param. Example: timesLimit 5 and param 2 give 3, shown through
                    // txt_cup_join2. The button is hidden outside a final window.
                    leftCount = raceCfg.finalRace.timesLimit - proxy.m_raceMyInfo.param;
                    languageVoJoin = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_cup_join2"), leftCount);
                    UIHelper.SetText(m_txtBtnJoin, languageVoJoin);
                    
                    if (!proxy.IsInRaceTime(TJTimeMgr.Instance.GetServerTime(), stage))
                    {
                        m_btnJoin.gameObject.SetActive(false);
                    }
                }
                
                // The lambda captures the leftCount of this refresh; the next refresh replaces it,
                // because listeners were cleared above.
                m_btnJoin.onClick.AddListener(() => { OnClickJoin(leftCount); });
                
                // The gray material only changes the look. The listener stays, so a click on a
                // gray button still reaches OnClickJoin, which shows the reason as a tip.
                if(proxy.IsInRaceTime(TJTimeMgr.Instance.GetServerTime(), stage) && CanJoinRace())
                {
                    m_btnJoin.image.material = null;
                }
                else
                {
                    m_btnJoin.image.material = PathUtil.GetGrayMaterial();
                }
            }
            else
            {
                //报名
                LanguageVo languageVoJoin = I18nCfg.GetI18n("txt_cup_signup");
                UIHelper.SetText(m_txtBtnJoin, languageVoJoin);

                if (proxy.IsInRaceTime(TJTimeMgr.Instance.GetServerTime(), stage))
                {
                    m_btnJoin.onClick.AddListener(OnClickSignUp);
                    m_btnJoin.image.material = null;
                }
                else
                {
                    m_btnJoin.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Groups Unix timestamps in seconds by day of month, keeping each day's times in list order.
    /// Appending seven zeros turns seconds into TimeSpan ticks of 100 nanoseconds, so 60 becomes
    /// 600000000 ticks, one minute. The epoch is shifted by the device's time-zone offset, so the
    /// day matches the hours ShowRaceTime prints.
    /// </summary>
    private Dictionary<int, List<int>> GetDicTime(List<int> raceDateline)
    {
        Dictionary<int, List<int>> dicRet = new Dictionary<int, List<int>>();
        foreach (var time in raceDateline)
        {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            DateTime dateStart = startTime.Add(new TimeSpan(long.Parse(time + "0" + "000000")));

            int day = dateStart.Date.Day;
            if (dicRet.ContainsKey(day))
            {
                dicRet[day].Add(time);
            }
            else
            {
                List<int> list = new List<int>();
                list.Add(time);
                dicRet.Add(day, list);
            }
        }

        return dicRet;
    }

    /// <summary>
    /// Builds the schedule line from the grouped times and passes it into txt_cup_join_time. A day
    /// with two or more times lists its pairs as start-end, such as 20:00-22:00, 23:00-23:30. A day
    /// with one time shows the day and that single hour and minute. An empty list leaves the text
    /// unchanged.
    /// </summary>
    private void ShowRaceTime(List<int> raceDateline)
    {
        if (raceDateline.Count > 0)
        {
            Dictionary<int, List<int>> dic = GetDicTime(raceDateline);

            LanguageVo append = new LanguageVo();
            int i = 0;
            foreach (var kv in dic)
            {
                if (kv.Value.Count >= 2)
                {
                    LanguageVo append2 = MultLanguageUtil.Append(new LanguageVo(kv.Key.ToString()),
                        I18nCfg.GetI18n("txt_month_of_day"));
                    append = MultLanguageUtil.Append(append, append2);
                    // Steps by two and reads j + 1, so each day's list must hold an even number of
                    // times.
                    for (int j = 0; j < kv.Value.Count; j += 2)
                    {
                        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                        DateTime dateStart = startTime.Add(new TimeSpan(long.Parse(kv.Value[j] + "0" + "000000")));

                        startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                        DateTime dateEnd = startTime.Add(new TimeSpan(long.Parse(kv.Value[j + 1] + "0" + "000000")));

                        append = MultLanguageUtil.AppendStr(append,
                            GetNumString(dateStart.Hour) + ":" + GetNumString(dateStart.Minute) + "-");
                        append = MultLanguageUtil.AppendStr(append,
                            GetNumString(dateEnd.Hour) + ":" + GetNumString(dateEnd.Minute));
                        if (j + 2 < kv.Value.Count)
                        {
                            append = MultLanguageUtil.AppendStr(append, ", ");
                        }
                    }

                    append = MultLanguageUtil.AppendStr(append, " ");
                }
                else
                {
                    append = MultLanguageUtil.AppendStr(append, kv.Key.ToString());
                    append = MultLanguageUtil.Append(append, I18nCfg.GetI18n("txt_month_of_day"));

                    DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                    DateTime dateStart = startTime.Add(new TimeSpan(long.Parse(kv.Value[0] + "0" + "000000")));

                    append = MultLanguageUtil.AppendStr(append, ":" + GetNumString(dateStart.Hour));
                    append = MultLanguageUtil.AppendStr(append, ":" + GetNumString(dateStart.Minute));

                    // i counts single-time days against the total day count. Example: two days
                    // with one time each give day one, then txt_go_to, then day two, with no
                    // connector after the last.
                    i++;
                    if (i < dic.Count)
                    {
                        append = MultLanguageUtil.Append(append, I18nCfg.GetI18n("txt_go_to"));
                    }
                }
            }

            LanguageVo format =
                MultLanguageUtil.Format(I18nCfg.GetI18n("txt_cup_join_time"), append);
            UIHelper.SetText(m_txtRaceTime, format);
        }
    }

    /// <summary>
    /// A positive riseRank means the stage promotes players: outside the final, the text gives the
    /// rank needed and names the next stage through stage + 1. The final gets empty text. A zero
    /// riseRank, as set for the final and for Closed, shows the buy-top-one note.
    /// </summary>
    private void ShowRaceRank(int riseRank, enCupRaceStage stage)
    {
        if (riseRank > 0)
        {
            if (stage == enCupRaceStage.FinalRace)
            {
                UIHelper.SetText(m_txtRaceDesc, String.Empty);
            }
            else
            {
                LanguageVo languageVo = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_cup_over_pre_rank_enter"), riseRank);
                languageVo = MultLanguageUtil.Append(languageVo, GetRaceName(stage + 1));
                
                UIHelper.SetText(m_txtRaceDesc, languageVo);
            }
        }
        else
        {
            LanguageVo languageVo = I18nCfg.GetI18n("txt_cup_final_can_buy_top1");
            UIHelper.SetText(m_txtRaceDesc, languageVo);
        }
    }

    /// <summary>
    /// Fills the three podium places for ranks 1 to 3. A missing rank hides the model, title and
    /// name and shows the vacancy image. A present rank clears the model and title anchors before
    /// instantiating new ones, so repeated refreshes don't stack them.
    /// </summary>
    private void ShowTop3()
    {
        CupProxy proxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        CupRaceServVo raceCfg = servCfgProxy.Cfg.cupRace.GetCupRace(proxy.m_typeId);
        CupRaceCloseInfo info = proxy.m_raceClose;
        for (int i = 0; i < 3; i++)
        {
            CupRank rank = proxy.GetCupRank(i + 1);

            m_nodeRole[i].gameObject.SetActive(rank != null);
            m_nodeTitle[i].gameObject.SetActive(rank != null);
            m_txtNameBg[i].gameObject.SetActive(rank != null);
            m_panPlace[i].gameObject.SetActive(rank == null);

            if (rank != null)
            {
                GoHelper.ClearChild(m_nodeRole[i]);
                GoHelper.ClearChild(m_nodeTitle[i]);

                var go = PathUtil.GetRole(RoleCfg.GetRole(rank.profile.role).animator);
                go.transform.SetParent(m_nodeRole[i]);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                var goTitle = PathUtil.GetTitleGo(TitleCfg.GetImgName(rank.profile.title));
                goTitle.transform.SetParent(m_nodeTitle[i]);
                goTitle.transform.localPosition = Vector3.zero;
                goTitle.transform.localScale = Vector3.one;

                LanguageVo languageVo = new LanguageVo(rank.profile.name);
                UIHelper.SetText(m_txtPlayerName[i], languageVo);
            }
        }
    }

    /// <summary>
    /// Waits one second on a DOTween sequence, then opens the sponsor view only if the proxy
    /// reports sponsor time at that moment; the sequence is handed to the base view's cache list.
    /// </summary>
    public void ShowCupSponsorViewDelay()
    {
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(1f);
        seq.OnComplete(() =>
        {
            CupProxy proxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
            if (proxy.HasSponsorTime())
            {
                SingletonMonoBehaviour<UIMgr>.Instance.Show<CupSponsorView>();
            }
        });
        AddToCacheSequenceList(seq);
    }

    /// <summary>
    /// Sends a message board request for the current user's uid.
    /// </summary>
    private void OnClickCheck()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        CupProxy proxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
        proxy.RaceMessageBoardReq(userProxy.UserInfo.uid);
    }

    private void OnClickRewardRank()
    {
        SingletonMonoBehaviour<UIMgr>.Instance.Show<CupRewardRankView>();
    }

    private void OnClickHelp()
    {
        SingletonMonoBehaviour<UIMgr>.Instance.Show<CupHelpView>();
    }

    private void OnClickSponsor()
    {
        SingletonMonoBehaviour<UIMgr>.Instance.Show<CupSponsorView>();
    }

    private void OnClickTop100()
    {
        SingletonMonoBehaviour<UIMgr>.Instance.Show<CupRankView>(enCupRankType.Top100);
    }

    private void OnClickTop10()
    {
        SingletonMonoBehaviour<UIMgr>.Instance.Show<CupRankView>(enCupRankType.Top10);
    }

    private void OnClickTop1()
    {
        SingletonMonoBehaviour<UIMgr>.Instance.Show<CupRankView>(enCupRankType.Top10_buy_one);
    }

    /// <summary>
    /// If the user's coins cover the ticket, a confirm box shows the cost and sends the sign-up
    /// request on confirm. Otherwise the coin shortage view gets the ticket cost and the same
    /// request as its callback.
    /// </summary>
    private void OnClickSignUp()
    {
        CupProxy proxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        CupRaceServVo raceCfg = servCfgProxy.Cfg.cupRace.GetCupRace(proxy.m_typeId);

        if (userProxy.UserInfo.coin >= raceCfg.ticket.coin)
        {
            MessageBoxCallback mbc = new MessageBoxCallback();
            mbc.leftName = I18nCfg.GetI18nWithLang("txt_cancel");
            mbc.leftBtnCb = delegate { };
            mbc.rightName = I18nCfg.GetI18nWithLang("txt_sure");
            mbc.rightBtnCb = delegate { proxy.RaceSignUpReq(); };
            mbc.content = String.Format(I18nCfg.GetI18nWithLang("txt_cup_cost_content"), raceCfg.ticket.coin);
            SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(mbc);
        }
        else
        {
            Action callBack = delegate { proxy.RaceSignUpReq(); };
            SingletonMonoBehaviour<UIMgr>.Instance.Show<CoinLessView>(new CoinFill(raceCfg.ticket.coin, callBack));
        }
    }
    
    // 是否能参与比赛
    bool CanJoinRace()
    {
        // Decides whether the join button gets its normal look. Not being signed up, being
        // eliminated, or having no points before the final each return false. In the final a zero
        // score still passes.
        CupProxy proxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
        enCupRaceStage currentStage = proxy.m_cupRaceStage;
        if (!proxy.IsSignUp())
        {
            //没有报名
            return false;
        }
        if (proxy.IsOut())
        {
            //已经被淘汰
            return false;
        }
        if (currentStage < enCupRaceStage.FinalRace && proxy.GetScore() <= 0)
        {
            //没有积分
            return false;
        }

        bool isInRaceTime = true;
        int serTime = TJTimeMgr.Instance.GetServerTime();
        for (int i = 0; i < m_raceTime.Count; i += 2)
        {
            int timeMin = m_raceTime[i];
            int timeMax = m_raceTime[i + 1];
            if (serTime >= timeMin && serTime <= timeMax)
            {
                isInRaceTime = true;
                break;
            }
        }
        if (!isInRaceTime)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks run in a fixed order and only the first failure shows a red tip: not signed up,
    /// eliminated, no points before the final, then outside every window in m_raceTime. Window
    /// bounds count on both ends. Example: with window [100, 200], a click at 200 can still join
    /// and one at 201 cannot.
    /// </summary>
    private void OnClickJoin(int leftCount)
    {
        CupProxy proxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
        enCupRaceStage currentStage = proxy.m_cupRaceStage;
        if (!proxy.IsSignUp())
        {
            //没有报名
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_cup_no_signup_no_join"));
        }
        else if (proxy.IsOut())
        {
            //已经被淘汰
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_cup_weed_out_no_join"));
        }
        else if (currentStage < enCupRaceStage.FinalRace && proxy.GetScore() <= 0)
        {
            //没有积分
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_cup_no_integral_no_join"));
        }
        else
        {
            bool isInRaceTime = false;
            int serTime = TJTimeMgr.Instance.GetServerTime();
            for (int i = 0; i < m_raceTime.Count; i += 2)
            {
                int timeMin = m_raceTime[i];
                int timeMax = m_raceTime[i + 1];
                if (serTime >= timeMin && serTime <= timeMax)
                {
                    isInRaceTime = true;
                    break;
                }
            }
            if (!isInRaceTime)
            {
                TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_cup_no_open_tips"));
                return;
            }

            //可以参加
            if (leftCount > 0)
            {
                // Saves the end time of the current stage's race, then requests a match queue.
                proxy.SaveLastRaceEndTime(proxy.GetRaceEndTime(proxy.m_cupRaceStage));
                proxy.RaceQueueReq();
            }
            else
            {
                // With no final attempts left, a single-button box says the attempts are used up.
                MessageBoxCallback mbc = new MessageBoxCallback();
                mbc.middleName = I18nCfg.GetI18nWithLang("txt_sure");
                mbc.middleBtnCb = delegate { };
                mbc.content = I18nCfg.GetI18nWithLang("txt_cup_final_time_useup");
                SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(mbc);
            }
        }
    }

    /// <summary>
    /// Maps a stage to txt_cup_type1 to txt_cup_type3 by its offset from KnockoutRace. Example:
    /// KnockoutRace has offset 0 and gives txt_cup_type1. Stages outside the KnockoutRace to
    /// FinalRace range get an empty LanguageVo.
    /// </summary>
    private LanguageVo GetRaceName(enCupRaceStage stage)
    {
        int index = (int)stage;

        if (stage >= enCupRaceStage.KnockoutRace && stage <= enCupRaceStage.FinalRace)
        {
            LanguageVo[] titleList = new LanguageVo[3];
            for (int i = 0; i < 3; i++)
            {
                titleList[i] = I18nCfg.GetI18n("txt_cup_type" + (i + 1));
            }
            return titleList[index - (int)enCupRaceStage.KnockoutRace];
        }

        return new LanguageVo();
    }

    /// <summary>
    /// Pads a number to two digits for clock text: 7 gives 07 and 12 stays 12.
    /// </summary>
    private string GetNumString(int num)
    {
        if (num < 10)
        {
            return "0" + num;
        }

        return num.ToString();
    }

    /// <summary>
    /// Creates the ticker once; the null check keeps repeated Active calls from starting a second
    /// sequence. SetLoops(-1) repeats it without end, and OnUpdate calls UpdateTime on each of its
    /// updates.
    /// </summary>
    private void ActiveUpdate()
    {
        if (m_seq == null)
        {
            m_seq = DOTween.Sequence();
            m_seq.SetLoops(-1);
            m_seq.OnUpdate(() => { UpdateTime(); });
        }
    }

    /// <summary>
    /// Recomputes the countdown from m_time and server time on each tick. Above 86400 seconds, one
    /// day, the six digits show days, hours and minutes and the unit labels shift to match;
    /// otherwise they show hours, minutes and seconds.
    /// </summary>
    private void UpdateTime()
    {
        int leftTime = m_time - TJTimeMgr.Instance.GetServerTime();

        string[] timeStr = null;

        if (leftTime > 0)
        {
            string text = TimeHelper.TimeSpan2Hms(leftTime);

            //活动时间如果大于1天改变筹码倒计时字的显示
            if (leftTime > 86400)
            {
                text = TimeHelper.TimeSpan2Dhm(leftTime);
                UIHelper.SetText(m_txtDay, I18nCfg.GetI18n("txt_day"));
                UIHelper.SetText(m_txtHour, I18nCfg.GetI18n("txt_hour2"));
                UIHelper.SetText(m_txtSecond, I18nCfg.GetI18n("txt_minute"));
            }
            else
            {
                UIHelper.SetText(m_txtDay, I18nCfg.GetI18n("txt_hour2"));
                UIHelper.SetText(m_txtHour, I18nCfg.GetI18n("txt_minute"));
                UIHelper.SetText(m_txtSecond, I18nCfg.GetI18n("txt_second"));
            }

            // Takes the characters at positions 0, 1, 3, 4, 6 and 7, skipping the separators at 2
            // and 5, so the formatted text must be at least eight characters long. Example:
            // 01:02:05 gives 0, 1, 0, 2, 0, 5.
            timeStr = new string[]
            {
                text[0].ToString(),
                text[1].ToString(),
                text[3].ToString(), //text[2]已经换成冒号
                text[4].ToString(),
                text[6].ToString(), //text[5]已经换成冒号
                text[7].ToString()
            };
        }
        else
        {
            // At or past zero every slot shows 0. The first zero tick inside a race window
            // requests fresh cup data; hasRefreshData blocks further requests until ShowInfo
            // clears it.
            timeStr = new[] { "0", "0", "0", "0", "0", "0" };
            if (!hasRefreshData) // 没有刷新过
            {
                CupProxy proxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
                if (proxy.IsInRaceTime(TJTimeMgr.Instance.GetServerTime(), proxy.m_cupRaceStage))
                {
                    hasRefreshData = true;
                    RequestCupData(); //活动开始重请求一次刷新数据
                }
            }
        }

        for (int i = 0; i < m_txtRaceCountDown.Length; i++)
        {
            UIHelper.SetText(m_txtRaceCountDown[i], timeStr[i].ToString());
        }
    }

    #region UIView

    /// <summary>
    /// BindWidgets must run before anything reads the cached widgets. The COMMAND_CUP notification
    /// passes this view to the command registered in the constructor.
    /// </summary>
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        go.AddComponent<ScreenSafeAreaAdapter>();
        BindWidgets();

        ((INotifier)AppFacade.Instance).SendNotification("COMMAND_CUP", this); //绑定命令脚本
    }

    /// <summary>
    /// Each activation clears the refresh guard, requests fresh data, paints from the proxy's
    /// current data and then starts the ticker. ShowInfo runs before ActiveUpdate so m_time is set
    /// before the ticker reads it.
    /// </summary>
    public override void Active()
    {
        base.Active();
        hasRefreshData = false;
        RequestCupData();
        ShowRole();
        ShowInfo();
        ShowSponsorPan();
        ActiveUpdate();
    }

    private void RequestCupData()
    {
        CupProxy proxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
        proxy.RaceInfoReq();
    }

    /// <summary>
    /// Looks up widgets by name, either under the view or under a panel found earlier, so each
    /// panel lookup must come before its children.
    /// </summary>
    private void BindWidgets()
    {
        //左边
        var panLeft = GoHelper.Get<Transform>(transform, "node_left");
        m_panRole = GoHelper.Get<Transform>(transform, "img_role");
        GoHelper.ClearChild(m_panRole);

        m_panRaceTips = GoHelper.Get<Transform>(transform, "img_bg_tips");
        m_imgSign = GoHelper.Get<Image>(transform, "img_sign");
        m_imgOut = GoHelper.Get<Image>(transform, "img_out");
        m_txtResult = GoHelper.Get<Text>(transform, "txt_results");
        m_btnCheck = GoHelper.Get<TButton>(transform, "btn_check");
        var btnReward = GoHelper.Get<TButton>(transform, "btn_reward");

        m_btnCheck.onClick.AddListener(OnClickCheck);
        btnReward.onClick.AddListener(OnClickRewardRank);

        //奖杯赛普通
        m_panNormal = GoHelper.Get<Transform>(transform, "node_cup");
        m_txtIntegralNum = GoHelper.Get<Text>(m_panNormal, "txt_integral_num");
        m_txtIntegralRank = GoHelper.Get<Text>(m_panNormal, "txt_ranking");
        m_txtIntegralRankNum = GoHelper.Get<Text>(m_panNormal, "txt_ranking_num");
        m_txtIntegralDesc = GoHelper.Get<Text>(m_panNormal, "txt_explan");

        //奖杯赛决赛
        m_panFinal = GoHelper.Get<Transform>(transform, "node_finals");
        m_txtPerkin = GoHelper.Get<Text>(m_panFinal, "txt_perkin_num");
        m_txtCoinRank = GoHelper.Get<Text>(m_panFinal, "txt_ranking_num");
        m_txtCoinNum = GoHelper.Get<Text>(m_panFinal, "txt_integral_num");
        m_txtCoinDesc = GoHelper.Get<Text>(m_panFinal, "txt_explan");

        //奖杯赛比赛中
        m_panRace = GoHelper.Get<Transform>(transform, "node_race");
        m_txtRaceTile = GoHelper.Get<TextMeshProUGUI>(m_panRace, "txt_title_race");
        m_txtRaceTime = GoHelper.Get<TextMeshProUGUI>(m_panRace, "txt_time");
        m_txtRaceDesc = GoHelper.Get<Text>(m_panRace, "txt_race_explan");
        m_txtRaceCountDownDesc = GoHelper.Get<TextMeshProUGUI>(m_panRace, "race_countdoen");
        for (int i = 0; i < m_txtRaceCountDown.Length; i++)
        {
            m_txtRaceCountDown[i] = GoHelper.Get<Text>(m_panRace, "txt_countdown_" + (i + 1));
        }

        m_txtDay = GoHelper.Get<Text>(m_panRace, "txt_countdown_day");
        m_txtHour = GoHelper.Get<Text>(m_panRace, "txt_countdown_hour");
        m_txtSecond = GoHelper.Get<Text>(m_panRace, "txt_countdown_second");

        m_txtBtnSponsor = GoHelper.Get<TextMeshProUGUI>(m_panRace, "txt_sponsor");
        m_txtBtnJoin = GoHelper.Get<TextMeshProUGUI>(m_panRace, "txt_join");
        
        TButton btnHelp = GoHelper.Get<TButton>(m_panRace, "btn_help");
        m_btnSponsor = GoHelper.Get<TButton>(m_panRace, "btn_sponsor");
        m_btnJoin = GoHelper.Get<TButton>(m_panRace, "btn_join");
        btnHelp.onClick.AddListener(OnClickHelp);
        // Both sponsor sprites are captured from other buttons as they are at bind time: the fade
        // look from the join button and the normal look from the top-100 button.
        sponsorBtnFadeSpt = m_btnJoin.image.sprite;
        m_btnTop100 = GoHelper.Get<TButton>(m_panRace, "btn_top_100");
        m_btnTop100.onClick.AddListener(OnClickTop100);
        sponsorBtnNormalSpt = m_btnTop100.image.sprite;
        m_btnTop10 = GoHelper.Get<TButton>(m_panRace, "btn_top_10");
        m_btnTop10.onClick.AddListener(OnClickTop10);

        //奖杯赛比赛结束
        m_panRaceOver = GoHelper.Get<Transform>(transform, "node_cup_over");

        TButton btnMaster = GoHelper.Get<TButton>(m_panRaceOver, "btn_sponsor");
        TButton btnHelp2 = GoHelper.Get<TButton>(m_panRaceOver, "btn_help");

        // On the closed panel, the sponsor-named button opens the top-100 rank view.
        btnMaster.onClick.AddListener(OnClickTop100);
        btnHelp2.onClick.AddListener(OnClickHelp);
        
        buyTop1Btn = GoHelper.Get<TButton>(m_panRace, "btn_top_10_buy");
        buyTop1Btn.onClick.AddListener(OnClickTop1);

        cupRank3Item = new CupRank3Item[3];
        // Each podium node node_role_N holds the model anchor and an event_mask, which becomes the
        // clickable CupRank3Item for place N.
        for (int i = 0; i < 3; i++)
        {
            Transform trans = m_panRaceOver.Find(string.Format("node_role_{0}", i + 1));
            m_nodeRole[i] = trans.Find("anchor");
            m_nodeTitle[i] = GoHelper.Get<Transform>(m_panRaceOver, "node_title_" + (i + 1));
            m_txtNameBg[i] = GoHelper.Get<Transform>(m_panRaceOver, "bg_name_" + (i + 1));
            m_txtPlayerName[i] = GoHelper.Get<Text>(m_txtNameBg[i], "txt_name_" + (i + 1));
            m_panPlace[i] = GoHelper.Get<Transform>(m_panRaceOver, "img_vacancy_" + (i + 1));

            cupRank3Item[i] = new CupRank3Item(trans.Find("event_mask"), i);
        }

        m_txtNextCupRace = GoHelper.Get<Text>(panLeft, "txt_tips_content");
    }

    /// <summary>
    /// Kills the ticker and nulls it so the next Active creates a fresh one, then notifies the hall
    /// with VIEW_HALL_CUP_STATE.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        if (m_seq != null)
        {
            m_seq.Kill();
            m_seq = null;
        }
        
        ((INotifier)AppFacade.Instance).SendNotification("VIEW_HALL_CUP_STATE");
    }

    #endregion
    
    /// <summary>
    /// Click handler for one podium place; index 0 to 2 maps to rank index + 1.
    /// </summary>
    class CupRank3Item
    {
        // 0 ~ 2
        public int index;

        public TButton btn;

        /// <summary>
        /// Reuses a TButton already on the mask object or adds one, then wires the click.
        /// </summary>
        public CupRank3Item(Transform trans, int index)
        {
            this.index = index;
            btn = trans.gameObject.GetComponent<TButton>();
            if (btn == null)
            {
                btn = trans.gameObject.AddComponent<TButton>();
            }

            btn.onClick.AddListener(OnUserDetail);
        }

        // 查看玩家信息
        private void OnUserDetail()
        {
            // The rank is read again on each click, so an empty place does nothing. The current
            // user's own entry opens their own info view; any other entry opens the other-player
            // view with that uid.
            CupProxy proxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

            CupRank cupRank = proxy.GetCupRank(index + 1);
            if (cupRank == null)
            {
                return;
            }

            if (userProxy.UserInfo.uid == cupRank.profile.uid)
            {
                SingletonMonoBehaviour<UIMgr>.Instance.Show<UserInfoView>();
            }
            else
            {
                SingletonMonoBehaviour<UIMgr>.Instance.Show<OtherPlayerInfoView>(cupRank.profile.uid);
            }
        }
    }
}
