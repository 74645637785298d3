/*
 * Shows and performs cup sponsorship, which trades gems for race score in tiers read from server
 * config. ShowInfo picks the tier table for the current race stage, stores the next tier in
 * m_cupRaceSponsor and writes score, cost and remaining uses to the labels. OnClickSponsor then
 * checks that tier, the player's race status and gem balance before sending the aid request. After
 * a successful request, ShowInfo runs again so the labels move on to the following tier, and a
 * message box reports the score gained.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 赞助界面
/// </summary>
public class CupSponsorView : UIView
{
    private Transform m_panRole;
    private Text m_txtGetScore;
    private TextMeshProUGUI m_txtCost;
    private Text m_txtLeftCount;
    private CupRaceSponsor m_cupRaceSponsor;

    public CupSponsorView()
        : base(UIType.PopMsg, UIMode.HideOther, UICollider.None)
    {
        UIName = "UI_CupSponsor";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    //展示人物界面
    void ShowRole()
    {
        var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        // Old children are cleared first so only one role model sits under the node; the new one
        // is placed at the node's origin with unit scale.
        GoHelper.ClearChild(m_panRole);
        GameObject role = PathUtil.GetRole(RoleCfg.GetRole(userProxy.UserInfo.role).animator);
        role.transform.SetParent(m_panRole);
        role.transform.localPosition = Vector3.zero;
        role.transform.localScale = Vector3.one;
    }

    //显示信息
    void ShowInfo()
    {
        var servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var cproxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
        CupRaceServCfg cupCfg = servCfgProxy.Cfg.cupRace;
        CupRaceServVo cupRace = cupCfg.GetCupRace(cproxy.m_typeId);
        enCupRaceStage raceStage = cproxy.m_cupRaceStage;
        CupRaceMyInfo myCupInfo = cproxy.m_raceMyInfo;

        // m_cupRaceSponsor is the next tier (uses so far plus one); sCupSponsor is the tier for
        // the current use count and serves only as a display fallback.
        CupRaceSponsor sCupSponsor = null;
        m_cupRaceSponsor = null;
        // This stays empty outside the knockout and seed stages, so cost and score remain 0 there.
        System.Collections.Generic.Dictionary<string, CupRaceSponsor> dicSponsor = new System.Collections.Generic.Dictionary<string, CupRaceSponsor>();
        int cost = 0;
        int score = 0;
        if (raceStage == enCupRaceStage.KnockoutRace)
        {
            dicSponsor = cupRace.knockoutRace.aid;
            m_cupRaceSponsor = cupCfg.GetCupRaceSponsor(dicSponsor, myCupInfo.aidUsedNum + 1);
            sCupSponsor = cupCfg.GetCupRaceSponsor(dicSponsor, myCupInfo.aidUsedNum);
        }
        else if (raceStage == enCupRaceStage.SeedRace)
        {
            dicSponsor = cupRace.seedRace.aid;
            m_cupRaceSponsor = cupCfg.GetCupRaceSponsor(dicSponsor, myCupInfo.aidUsedNum + 1);
            sCupSponsor = cupCfg.GetCupRaceSponsor(dicSponsor, myCupInfo.aidUsedNum);
        }
        // When no next tier exists, the values of the last tier reached are shown, while
        // OnClickSponsor still refuses because m_cupRaceSponsor is null.
        if (m_cupRaceSponsor != null)
        {
            cost = m_cupRaceSponsor.gem;
            score = m_cupRaceSponsor.score;
        }
        else if (sCupSponsor != null)
        {
            cost = sCupSponsor.gem;
            score = sCupSponsor.score;
        }
        LanguageVo txtScore = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_sponsor_earm_integral"), score.ToString());
        LanguageVo cosStr = new LanguageVo(cost.ToString(), string.Empty);
        // A cost of 0 shows the free label instead of a number.
        if (cost == 0)
        {
            cosStr = I18nCfg.GetI18n("txt_free");
        }
        // Remaining uses are the tier count minus the uses so far; for example, 3 tiers with 2
        // used shows 1.
        LanguageVo leftTimes = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_sponsor_left_num"), dicSponsor.Count - myCupInfo.aidUsedNum);

        UIHelper.SetText(m_txtGetScore, txtScore);
        UIHelper.SetText(m_txtCost, cosStr);
        UIHelper.SetText(m_txtLeftCount, leftTimes);
    }

    //点击赞助
    void OnClickSponsor()
    {
        var servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        var cproxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
        // The checks run in this order: no next tier, player out of the race, then gem balance,
        // with CanSponsor deciding inside each gem branch.
        if (m_cupRaceSponsor == null)
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_sponsor_user_over"));
            return;
        }
        if (cproxy.IsOut())
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_cannot_sponsor"));
            return;
        }
        if (userProxy.UserInfo.gem >= m_cupRaceSponsor.gem)
        {
            if (cproxy.CanSponsor())
            {
                int earnedScore = m_cupRaceSponsor.score;
                cproxy.RaceAidReq(() =>
                {
                    ShowInfo();
                    userProxy.SendMeImportantInfo();
                    MessageBoxCallback callback = new MessageBoxCallback();
                    callback.middleName = I18nCfg.GetI18nWithLang("txt_sure");
                    callback.middleBtnCb += delegate ()
                    {
                        Hide();
                    };
                    // m_cupRaceSponsor has already been replaced by ShowInfo at this point, so the
                    // score shown here is the one captured before the request.
                    callback.content = string.Format(I18nCfg.GetI18nWithLang("txt_sponsor_tips"), earnedScore);
                    SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(callback, false);
                });
            }
            else
            {
                TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_sponsor_limit_tips"));
            }
        }
        else
        {
            // With too few gems, the store prompt is offered only if sponsoring is otherwise
            // allowed; if not, the same limit tip as in the affordable branch is shown.
            if (cproxy.CanSponsor())
            {
                //钻石不足，前往商店
                MessageBoxCallback callback = new MessageBoxCallback();
                callback.title = I18nCfg.GetI18nWithLang("txt_tips_gem_not_enough");
                callback.content = I18nCfg.GetI18nWithLang("txt_tips_gem_not_enough_goto_bug");
                callback.leftBtnCb += delegate ()
                {
                };
                callback.rightBtnCb += delegate ()
                {
                    SingletonMonoBehaviour<UIMgr>.Instance.Show<StoreView>(enStoreTab.Purchase, false);
                };
                SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(callback, false);
                return;
            }
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_sponsor_limit_tips"));
            return;
        }
    }


    public override void Awake(GameObject go)
    {
        base.Awake(go);
        go.AddComponent<ScreenSafeAreaAdapter>();
        BindWidgets();
    }

    public override void Active()
    {
        base.Active();
        // This is refreshed on each activation so the shown tier matches the latest use count.
        ShowInfo();
    }
    
    private void BindWidgets()
    {
        m_panRole = GoHelper.Get<Transform>(transform, "node_role");
        TButton m_btnSponsor = GoHelper.Get<TButton>(transform, "btn_sponsor");
        m_txtGetScore = GoHelper.Get<Text>(transform, "txt_gain_integral");
        m_txtCost = GoHelper.Get<TextMeshProUGUI>(transform, "txt_cost");
        m_txtLeftCount = GoHelper.Get<Text>(transform, "txt_left_times");
        m_btnSponsor.onClick.AddListener(OnClickSponsor);
    }

    public override void Hide()
    {
        base.Hide();
        // Unlike the reward view, this view is destroyed on every hide.
        SingletonMonoBehaviour<UIMgr>.Instance.DestroyUI(this);
    }
}
