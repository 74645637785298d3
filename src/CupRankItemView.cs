/*
 * Drives one row of the cup race ranking list. Init looks up the row's child widgets once and then
 * calls SetValue, which fills the row in one of two layouts: the Top10_buy_one betting layout
 * (odds, my bet total, buy button) or a score layout for the other rank types. While the row is
 * enabled it listens on a topic, and in betting mode it reloads its entry from CupProxy to refresh
 * the odds and the buy button. A buy click opens the rank view's bet panel, and that panel's
 * chosen amount comes back through a callback that checks coins, sends the bet and refreshes the
 * row.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CupRankItemView : MonoBehaviour
{
    private bool inited;
    /// <summary>
    /// Current entry for this row; replaced by CupDataUpdate when the proxy holds a newer entry
    /// with the same uid.
    /// </summary>
    CupRaceRankInfo info;
    enCupRankType uiType;
    private CupRankView rankView;
    Image imgAvatar;
    TextMeshProUGUI txtLv;
    Text txtName;
    private Image imgRank;
    private Button btnMessage;
    TextMeshProUGUI txtRank;
    TextMeshProUGUI txtOdds;
    Transform top10Trans;
    Transform top100Trans;
    Transform groupIntegralTrans;
    Transform groupPlatinumTrans;
    TextMeshProUGUI txtIntegralNum;
    TextMeshProUGUI txtPlatinumNum;
    TextMeshProUGUI txtBetTotal;

    /// <summary>
    /// Assigned only in the Top10_buy_one branch of SetValue, and read by RefreshItemBuyButton.
    /// </summary>
    Transform nodeHadBuy;
    Button btnBuy;




    private void OnEnable()
    {
        // The handler is paired with the Unsubscribe in OnDisable, so a disabled row receives no
        // refreshes.
        TJTopicMgr.Instance.Subscribe("CUP_RANK_ITEM_VIEW_UPDATE", CupDataUpdate);
    }

    private void OnDisable()
    {
        TJTopicMgr.Instance.Unsubscribe("CUP_RANK_ITEM_VIEW_UPDATE", CupDataUpdate);
    }

    /// <summary>
    /// Can run many times on the same row object; fields are reassigned every call, but the child
    /// lookups happen only on the first call, guarded by inited.
    /// </summary>
    public void Init(CupRankView rankView, enCupRankType uiType, CupRaceRankInfo info)
    {
        this.rankView = rankView;
        this.info = info;
        this.uiType = uiType;
        if (!inited)
        {
            imgRank = GoHelper.Find<Image>(transform, "img_bg_rank3/img_rank");
            txtRank = GoHelper.Get<TextMeshProUGUI>(transform, "txt_rank");
            imgAvatar = GoHelper.Get<Image>(transform, "img_avatar");
            txtLv = GoHelper.Get<TextMeshProUGUI>(transform, "txt_lv_play");
            txtName = GoHelper.Get<Text>(transform, "txt_name");

            // The lookups that pass true here are reused by both layouts, so they are cached with
            // the other widgets.
            txtIntegralNum = GoHelper.Get<TextMeshProUGUI>(transform, "txt_integral_num", true);
            txtPlatinumNum = GoHelper.Get<TextMeshProUGUI>(transform, "txt_platinum_num", true);

            top10Trans = transform.Find("group_10").GetComponent<Transform>();
            top100Trans = transform.Find("group_100").GetComponent<Transform>();
            groupIntegralTrans = GoHelper.Get<Transform>(transform, "group_integral", true);
            groupPlatinumTrans = GoHelper.Get<Transform>(transform, "group_platinum", true);
            inited = true;
        }
        SetValue();
    }

    private void CupDataUpdate(object args)
    {
        // Only betting rows react; other layouts ignore the topic.
        if (uiType == enCupRankType.Top10_buy_one)
        {
            CupRaceRankInfo newInfo = GetNewRankInfoById();
            // If the player is no longer in the proxy list, the row keeps its previous entry and
            // display.
            if (newInfo == null)
            {
                return;
            }
            info = newInfo;
            RefreshItemBetOddsText();
            RefreshItemBuyButton(info.uid);
        }
    }

    private void SetValue()
    {
        UserProxy userProxy = (UserProxy)AppFacade.Instance.RetrieveProxy(UserProxy.NAME);
        CupProxy cupProxy = (CupProxy)AppFacade.Instance.RetrieveProxy(CupProxy.NAME);

        imgAvatar.sprite = AtlasUtil.GetAvatar(info.profile.role);
        UIHelper.SetText(txtLv, info.profile.level.ToString());
        UIHelper.SetText(txtName, info.profile.name);

        // 前100的名单
        if (uiType == enCupRankType.Top10_buy_one)
        { // 前10
            top10Trans.gameObject.SetActive(true);
            top100Trans.gameObject.SetActive(false);

            // The betting widgets are looked up on every SetValue in this branch rather than
            // cached in Init.
            nodeHadBuy = GoHelper.Get<Transform>(transform, "define", true);

            Transform betValueGroup = GoHelper.Get<Transform>(transform, "bet_value_group", false);
            txtBetTotal = GoHelper.Get<TextMeshProUGUI>(top10Trans, "txt_bet_total", false);
            // Adds the MultiLangText component only when it is missing, so repeated SetValue calls
            // never stack duplicates.
            if (txtBetTotal.gameObject.GetComponent<MultiLangText>() == null)
            {
                txtBetTotal.gameObject.AddComponent<MultiLangText>();
            }
            RefreshItemBetTotalText(txtBetTotal, info.uid);
            betValueGroup.gameObject.SetActive(true);

            btnMessage = GoHelper.Get<Button>(top10Trans, "btn_message");
            groupPlatinumTrans.gameObject.SetActive(false);

            groupIntegralTrans.gameObject.SetActive(true);

            UIHelper.SetText(txtIntegralNum, info.value.ToString());

            txtOdds = GoHelper.Get<TextMeshProUGUI>(top10Trans, "txt_odds", false);
            RefreshItemBetOddsText();
            btnBuy = GoHelper.Find<Button>(top10Trans, "pan_btn/btn_betting");
            // Clearing listeners first keeps a reused row from firing the buy handler once per
            // earlier SetValue call.
            btnBuy.onClick.RemoveAllListeners();
            btnBuy.onClick.AddListener(() =>
            {
                OnClickBtnBuy();
            });
            RefreshItemBuyButton(info.profile.uid);
        }
        else
        {
            top10Trans.gameObject.SetActive(false);
            top100Trans.gameObject.SetActive(true);
            groupIntegralTrans.gameObject.SetActive(true);

            // Top10 rows show value, and all other non-betting types show score.
            if (uiType == enCupRankType.Top10)
            {
                // -- 前10的话value可以是分数
                UIHelper.SetText(txtIntegralNum, new LanguageVo(info.value.ToString(), string.Empty, string.Empty, string.Empty));
            }
            else
            {
                UIHelper.SetText(txtIntegralNum, new LanguageVo(info.score.ToString(), string.Empty, string.Empty, string.Empty));
            }

            //--是前十并且活动已经关闭值才会>0
            if (cupProxy.m_cupRaceStage == enCupRaceStage.Closed && info.rank <= 10)
            {
                groupPlatinumTrans.gameObject.SetActive(true);
                UIHelper.SetText(txtPlatinumNum, new LanguageVo(info.goldScore.ToString(), string.Empty, string.Empty, string.Empty));
            }
            else
            {
                groupPlatinumTrans.gameObject.SetActive(false);
            }
            btnMessage = GoHelper.Get<Button>(top100Trans, "btn_message");
        }

        // Ranks 1 to 3 use a medal sprite named from the rank, such as "rank_2" for rank 2, and
        // blank the number text; every other rank, including 0, shows the number instead.
        if (info.rank >= 1 && info.rank <= 3)
        {
            UIHelper.SetText(txtRank, string.Empty);
            imgRank.gameObject.SetActive(true);
            imgRank.sprite = AtlasUtil.GetCommonImage("rank_" + info.rank);
        }
        else
        {
            imgRank.gameObject.SetActive(false);
            string rank = info.rank.ToString();
            UIHelper.SetText(txtRank, rank);
        }

        btnMessage.onClick.RemoveAllListeners();
        btnMessage.onClick.AddListener(
            () =>
            {
                OnClickBtnMessage(userProxy.UserInfo.uid, info.profile.uid);
            });

        // Own avatar opens the player's own info view, and any other avatar opens that player's
        // view by uid.
        Button btnAvatar = GoHelper.Get<Button>(transform, "img_bg_avatar");
        btnAvatar.onClick.RemoveAllListeners();
        btnAvatar.onClick.AddListener(() =>
        {
            if (userProxy.UserInfo.uid == info.profile.uid)
            {
                UIMgr.Instance.Show<UserInfoView>();
            }
            else
            {
                UIMgr.Instance.Show<OtherPlayerInfoView>(info.profile.uid);
            }

        });

    }

    /// <summary>
    /// Starts from the disabled look and turns the button on only when all three conditions hold:
    /// final race stage, server time before the first race deadline, and bet limit not reached.
    /// </summary>
    private void RefreshItemBuyButton(int uid)
    {
        CupProxy proxy = (CupProxy)AppFacade.Instance.RetrieveProxy(CupProxy.NAME);
        bool hasBuyMax = proxy.HasBetMaxLimit(uid);
        // The "define" node marks that this player's bet limit is already reached.
        nodeHadBuy.gameObject.SetActive(hasBuyMax);
        btnBuy.image.sprite = AtlasUtil.GetCommonImage("btn_work_8");
        btnBuy.transition = Selectable.Transition.None;
        btnBuy.interactable = false;
        if (proxy.m_cupRaceStage == enCupRaceStage.FinalRace
            && TJTimeMgr.Instance.GetServerTime() < proxy.m_finalRace.raceDateline[0]
            && (!hasBuyMax))
        {
            btnBuy.transition = Selectable.Transition.ColorTint;
            btnBuy.image.sprite = AtlasUtil.GetCommonImage("btn_work_5");
            btnBuy.interactable = true;
        }
    }

    /// <summary>
    /// Hides the total outside betting mode; in betting mode a bet equal to the maximum uses the
    /// coin shorthand string, while any smaller bet prints the plain integer.
    /// </summary>
    private void RefreshItemBetTotalText(TextMeshProUGUI txtBetTotal, int uid)
    {
        if (uiType == enCupRankType.Top10_buy_one)
        {
            int myBetValue = GetMyBetValue(uid);
            CupProxy proxy = (CupProxy)AppFacade.Instance.RetrieveProxy(CupProxy.NAME);
            if (myBetValue == proxy.GetBetMaxValue())
            { // 购买已到达上限后,可以使用简写
                UIHelper.SetText(txtBetTotal, StringHelper.GetCoinString(myBetValue));
            }
            else
            {
                UIHelper.SetText(txtBetTotal, myBetValue.ToString());
            }
            txtBetTotal.gameObject.SetActive(true);
        }
        else
        {
            txtBetTotal.gameObject.SetActive(false);
        }

    }

    private void RefreshItemBetOddsText()
    {
        CupProxy proxy = (CupProxy)AppFacade.Instance.RetrieveProxy(CupProxy.NAME);
        // The label is followed by the odds in yellow with an X suffix, so odds of 3 render as the
        // label, a colon and "3X".
        string odds = string.Format("{0}：<color=#FDEF16FF>{1}X</color>", MultLanguageUtil.Get(I18nCfg.GetI18n("txt_odds")), info.odds);
        UIHelper.SetText(txtOdds, odds);
    }

    private CupRaceRankInfo GetNewRankInfoById()
    {
        CupProxy cupProxy = (CupProxy)AppFacade.Instance.RetrieveProxy(CupProxy.NAME);
        List<CupRaceRankInfo> list = cupProxy.m_rankList;
        // Both top-ten types search the top-ten list, and all other types search the main rank
        // list; the first entry with a matching uid is returned, or null if there is none.
        if (uiType == enCupRankType.Top10_buy_one || uiType == enCupRankType.Top10)
        {
            list = cupProxy.m_topTenInfo.list;
        }

        foreach (var item in list)
        {
            if (item.uid == info.uid)
            {
                return item;
            }
        }
        return null;
    }

    //-- 获取我在百强榜相应玩家上购买的数量
    private int GetMyBetValue(int uid)
    {
        CupProxy proxy = (CupProxy)AppFacade.Instance.RetrieveProxy(CupProxy.NAME);
        return proxy.m_topTenInfo.GetBetValue(uid);
    }

    /// <summary>
    /// Only the other player's uid is sent; the request goes to that player's race message board.
    /// </summary>
    private void OnClickBtnMessage(int selfUid, int otherUid)
    {
        CupProxy proxy = (CupProxy)AppFacade.Instance.RetrieveProxy(CupProxy.NAME);
        proxy.RaceMessageBoardReq(otherUid);
    }

    private void OnClickBtnBuy()
    {
        UserProxy userProxy = (UserProxy)AppFacade.Instance.RetrieveProxy(UserProxy.NAME);
        ServCfgProxy proxy = (ServCfgProxy)AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME);
        CupProxy cupProxy = (CupProxy)AppFacade.Instance.RetrieveProxy(CupProxy.NAME);

        // The bet panel invokes this with the chosen amount; the coin check happens here before
        // any request is sent.
        System.Action<int> act = (betNum) =>
        {
            if (userProxy.UserInfo.coin >= betNum)
            {
                // On success the row refreshes its button and total from the proxy, rebuilds the
                // whole rank view once the limit is reached, updates currency and then plays its
                // animation, and re-requests the top-ten data.
                cupProxy.RaceTopGuessTeq(info.profile.uid, betNum, () =>
                {
                    RefreshItemBuyButton(info.profile.uid);
                    RefreshItemBetTotalText(txtBetTotal, info.profile.uid);
                    if (cupProxy.HasBetMaxLimit(info.profile.uid))
                    {
                        rankView.ShowRank();
                    }
                    userProxy.SendMeImportantInfo(() =>
                    {
                        AppFacade.Instance.SendNotification("VIEW_CURRENCY_ANIMATION", 0f);
                    });
                    cupProxy.RaceTopTenTeq(null);
                });

            }
            else
            {
                // When coins are short, no request is sent and a red tip is shown instead.
                TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_tips_coin_not_enough_goto_buy"));
            }
        };
        rankView.OpenBetPanel(info, act);
    }
}
