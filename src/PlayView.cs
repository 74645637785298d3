using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Game;

/// <summary>
/// The table's play area, over the common table view: the local player's panel (PlayMeView) and
/// the three other seats (PlayOtherView), with what spans the seats: the equipped-treasure panel,
/// the multiple legend, and the gifts, stickers and phrases shown over a seat. PlayMediator, which
/// lives as long as this view, forwards to it by seat; the local seat's name and state are
/// CommonTableView's.
/// </summary>
public class PlayView : UIView
{
    // Seconds between two dealt cards; a hand already under way is dealt at once.
    private const float DealInterval = 0.1f;
    // Seconds a gift, sticker or phrase stays over a seat.
    private const float ShowTime = 2f;

    private static readonly enTableSite[] s_otherSites = { enTableSite.Next, enTableSite.Face, enTableSite.Front };

    private PlayMeView m_me;
    private Dictionary<enTableSite, PlayOtherView> m_others = new Dictionary<enTableSite, PlayOtherView>();
    private Dictionary<enTableSite, Transform> m_seats = new Dictionary<enTableSite, Transform>();
    private Dictionary<enTableSite, Sequence> m_chatSeqs = new Dictionary<enTableSite, Sequence>();

    private Transform m_panTreasure;
    private Dictionary<enTableSite, TreasureContentView> m_treasures = new Dictionary<enTableSite, TreasureContentView>();

    private Transform m_nodeLegend;
    private TextMeshProUGUI m_txtTalentMultiple;
    private TextMeshProUGUI m_txtRandomMultiple;
    private TextMeshProUGUI m_txtTotalMultiple;

    public PlayView() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
    {
        UIName = "UI_Play";
        UIPath = PathUtil.GetGameUIPath(UIName);
        AppFacade.Instance.RegisterCommand(NotiConst.COMMAND_PLAY, typeof(PlayCommand));
        AppFacade.Instance.RegisterCommand(NotiConst.COMMAND_PLAY_DESTORY, typeof(PlayDestoryCommand));
    }

    #region 重载函数
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        // The seats are named after their site: pan_me, pan_next, pan_face, pan_front.
        Transform meTrans = GetSeat(enTableSite.Me);
        m_me = GoHelper.Add<PlayMeView>(meTrans);
        m_me.InitTransform();
        foreach (enTableSite site in s_otherSites)
        {
            PlayOtherView other = GoHelper.Add<PlayOtherView>(GetSeat(site));
            // The site is set first, since InitTransform hands it to the seat's card display.
            other.SetSite(site);
            other.InitTransform();
            m_others[site] = other;
        }

        m_panTreasure = GoHelper.Get<Transform>(transform, "pan_treasure");
        foreach (enTableSite site in m_seats.Keys)
        {
            Transform trans = GoHelper.Get<Transform>(m_panTreasure, "treasure_" + site.ToString().ToLower());
            m_treasures[site] = GoHelper.Add<TreasureContentView>(trans);
        }
        HideTreasurePanel();

        m_nodeLegend = GoHelper.Get<Transform>(transform, "node_legend");
        m_txtTalentMultiple = GoHelper.Get<TextMeshProUGUI>(m_nodeLegend, "txt_talent_multiple");
        m_txtRandomMultiple = GoHelper.Get<TextMeshProUGUI>(m_nodeLegend, "txt_random_multiple");
        m_txtTotalMultiple = GoHelper.Get<TextMeshProUGUI>(m_nodeLegend, "txt_total_multiple");
        HideNodeLegend();

        // The seats are bound before the mediator is registered, so it sees a ready view.
        AppFacade.Instance.SendNotification(NotiConst.COMMAND_PLAY, this);
    }

    /// <summary>
    /// The play area goes with its table: the view is destroyed and its mediator removed, and the
    /// next table builds both again.
    /// </summary>
    public override void Hide()
    {
        base.Hide(true);
        AppFacade.Instance.SendNotification(NotiConst.COMMAND_PLAY_DESTORY, this);
    }
    #endregion

    #region 座位
    public void SetUserInfo(enTableSite site, TablePlayerInfo playerInfo)
    {
        PlayOtherView other = GetOther(site);
        if (other != null)
        {
            other.SetUserInfo(playerInfo);
        }
    }

    /// <summary>
    /// A seat waiting to be ready shows its ready mark from the player's entry in the table proxy.
    /// </summary>
    public void SetUserState(enTableSite site, enPlayerGameState state, int clockTime)
    {
        PlayOtherView other = GetOther(site);
        if (other != null)
        {
            other.SetUserState(state, clockTime, GetPlayerInfo(site));
        }
    }

    public void SetRevengeEffect(enTableSite site, BriefUserInfoVo info)
    {
        PlayOtherView other = GetOther(site);
        if (other != null)
        {
            other.SetRevengeEffect(info);
        }
    }

    /// <summary>
    /// Whether a seat's entrance animation is still playing.
    /// </summary>
    public bool GetSkeletonActive()
    {
        foreach (PlayOtherView other in m_others.Values)
        {
            if (other.GetSkeletonActive())
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region 出牌
    /// <summary>
    /// A table joined while a hand is under way (RequestMove) gets its cards at once, a new hand
    /// card by card.
    /// </summary>
    public void DoDeal(enTableState state, List<CardVo> cards, int nextNum, int faceNum, int frontNum, DealCallBack callback)
    {
        float interval = state == enTableState.RequestMove ? 0 : DealInterval;
        DealCards(enTableSite.Me, cards, cards.Count, interval, callback);
        DealCards(enTableSite.Next, null, nextNum, interval, null);
        DealCards(enTableSite.Face, null, faceNum, interval, null);
        DealCards(enTableSite.Front, null, frontNum, interval, null);
    }

    /// <summary>
    /// The local hand is laid out card by card, the others count up; callback runs when the local
    /// hand is down.
    /// </summary>
    public void DealCards(enTableSite site, List<CardVo> cards, int num, float interval, DealCallBack callback)
    {
        if (site == enTableSite.Me)
        {
            m_me.DealCards(cards, interval, callback);
        }
        else
        {
            GetOther(site).DealCards(num, interval);
        }
    }

    public void SetGameInit(enTableSite site, int timeout, GameBtnCtrl btnCtrl, bool nextPlayerOneCardsTips)
    {
        if (site == enTableSite.Me)
        {
            m_me.SetGameInit(site, timeout, btnCtrl, nextPlayerOneCardsTips);
        }
        else
        {
            GetOther(site).SetGameInit(timeout);
        }
    }

    public void DoPlayCards(enTableSite site, Player player, CardListVo cards)
    {
        if (site == enTableSite.Me)
        {
            m_me.DoPlayCards(player, cards);
        }
        else
        {
            GetOther(site).DoPlayCards(player, cards, player.GetHandCardCount());
        }
    }

    public void Pass(enTableSite site, Player player)
    {
        if (site == enTableSite.Me)
        {
            m_me.Pass();
        }
        else
        {
            GetOther(site).Pass();
        }
    }

    /// <summary>
    /// A new round, led by curSite after the others passed: their pass marks are taken off the
    /// table. curSite's own area is cleared by its turn, and may already hold its next play.
    /// </summary>
    public void ClearPass(enTableSite curSite)
    {
        if (curSite != enTableSite.Me)
        {
            m_me.ClearPlayCards();
        }
        foreach (enTableSite site in s_otherSites)
        {
            if (site != curSite)
            {
                m_others[site].ClearPlayCards();
            }
        }
    }

    public void ShowWinEffect(enTableSite site, float delay, float durtion)
    {
        if (site == enTableSite.Me)
        {
            m_me.ShowWinEffect(site, delay, durtion);
        }
        else if (GetOther(site) != null)
        {
            GetOther(site).ShowWinEffect(site, delay, durtion);
        }
    }

    public void EndPlayerClock()
    {
        m_me.EndClock();
        foreach (PlayOtherView other in m_others.Values)
        {
            other.EndClock();
        }
    }

    public void ClearTableCards()
    {
        m_me.ClearTableCards();
        foreach (PlayOtherView other in m_others.Values)
        {
            other.ClearTableCards();
        }
    }

    public void Reset()
    {
        m_me.Reset();
        foreach (PlayOtherView other in m_others.Values)
        {
            other.EndClock();
            other.ClearTableCards();
        }
    }
    #endregion

    #region 我的操作
    public void SetMyGameCtrl(GameBtnCtrl btnCtrl)
    {
        m_me.SetGameCtrl(enTableSite.Me, btnCtrl, false);
    }

    public void SetActiveMeCtrl(bool active)
    {
        m_me.SetActiveCtrl(active);
    }

    public void SetActiveTipsCtrl(Dictionary<enB2Rule, bool> dict)
    {
        m_me.SetActiveTipsCtrl(dict);
    }

    public List<CardVo> GetSelectCards()
    {
        return m_me.GetSelectCards();
    }

    public void OnClickCards(CardListVo tipsCards)
    {
        m_me.OnClickCards(tipsCards);
    }

    public void OnClick_Pass()
    {
        m_me.OnClick_Pass();
    }

    public void OnClickReset()
    {
        m_me.OnClick_Reset();
    }

    public void UpdateCtrlBtnState(bool active)
    {
        m_me.UpdateCtrlBtnState(active);
    }

    public void UpdateBtn_Play(bool active)
    {
        m_me.UpdateBtn_Play(active);
    }

    public void NotifyHandCardsRect()
    {
        m_me.NotifyHandCardsRect();
    }

    public void Hide1stTips()
    {
        m_me.Hide1stTips();
    }

    public void StartAutoPlay(bool showTips)
    {
        m_me.StartAutoPlay(showTips);
    }

    public void StopAutoPlay(bool showTips)
    {
        m_me.StopAutoPlay(showTips);
    }

    public void HideAutoPlay()
    {
        m_me.HideAutoPlay();
    }

    public void SetAIAnimator(bool bHigh)
    {
        m_me.SetAIAnimator(bHigh);
    }
    #endregion

    #region 异宝
    public void SetPanTreasureActive(bool active)
    {
        m_panTreasure.gameObject.SetActive(active);
    }

    public bool GetPanTreasureActive()
    {
        return m_panTreasure.gameObject.activeSelf;
    }

    public void HideTreasurePanel()
    {
        SetPanTreasureActive(false);
    }

    /// <summary>
    /// Every seat's slots back to empty, before the seats' treasures are set.
    /// </summary>
    public void NodelTreasureInit()
    {
        foreach (TreasureContentView view in m_treasures.Values)
        {
            view.Initwidget();
        }
    }

    /// <summary>
    /// A player with no treasure list keeps the empty slots.
    /// </summary>
    public void SetTreasureContent(enTableSite site, List<UserTreasure> treasure)
    {
        if (treasure != null && m_treasures.ContainsKey(site))
        {
            m_treasures[site].ShowAllEquipTreasure(treasure);
        }
    }
    #endregion

    #region 倍数
    public void ShowLegendPan()
    {
        UpdateMultipleInfo();
        m_nodeLegend.gameObject.SetActive(true);
    }

    public void HideNodeLegend()
    {
        m_nodeLegend.gameObject.SetActive(false);
    }

    /// <summary>
    /// The table's multiple as the server last sent it, with its talent and random parts.
    /// </summary>
    public void UpdateMultipleInfo()
    {
        CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        Multiple multiple = proxy.multiple;
        int talent = multiple == null ? 0 : multiple.GetTalentSkillMultiple();
        int random = multiple == null || multiple.randomMultiple == null ? 0 : multiple.randomMultiple.effectNum * multiple.randomMultiple.multiple;
        UIHelper.SetText(m_txtTalentMultiple, "x" + talent);
        UIHelper.SetText(m_txtRandomMultiple, "x" + random);
        UIHelper.SetText(m_txtTotalMultiple, "x" + proxy.GetMultiple());
    }
    #endregion

    #region 礼物与贴纸
    /// <summary>
    /// The gift's animation starts over the sender and lands on the receiver.
    /// </summary>
    public void ShowGiftAnimation(string icon, string gift, enTableSite fromSite, enTableSite toSite, int num)
    {
        GameObject go = PathUtil.GetAninItem(gift);
        if (go == null)
        {
            return;
        }
        SetOnSeat(go.transform, fromSite, "node_gift");
        Image imgIcon = GoHelper.Get<Image>(go.transform, "img_icon", false);
        if (imgIcon != null)
        {
            imgIcon.sprite = AtlasUtil.GetCommonImage(icon);
        }
        TextMeshProUGUI txtNum = GoHelper.Get<TextMeshProUGUI>(go.transform, "txt_num", false);
        if (txtNum != null)
        {
            UIHelper.SetText(txtNum, "x" + num);
        }
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.5f);
        seq.AppendCallback(() => SetOnSeat(go.transform, toSite, "node_gift"));
        seq.AppendInterval(ShowTime);
        seq.OnComplete(() => Object.Destroy(go));
    }

    public void ShowStickerAnimation(string spriteName, string bubble, int sfxId, enTableSite site)
    {
        GameObject go = PathUtil.GetStickerItem(spriteName);
        if (go == null)
        {
            return;
        }
        SetOnSeat(go.transform, site, "node_sticker");
        SkeletonGraphic skeleton = go.GetComponent<SkeletonGraphic>();
        skeleton.AnimationState.SetAnimation(0, bubble, false);
        MgrHelper.Sound.PlayCommonEffect(sfxId);
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(ShowTime);
        seq.OnComplete(() => Object.Destroy(go));
    }

    /// <summary>
    /// The phrase shows in the seat's bubble; a newer phrase of the same seat replaces it.
    /// </summary>
    public void ShowMessageText(string content, int sfxId, enTableSite site)
    {
        Transform node = GoHelper.Get<Transform>(m_seats[site], "node_chat");
        UIHelper.SetText(GoHelper.Get<TextMeshProUGUI>(node, "txt_chat"), content);
        node.gameObject.SetActive(true);
        MgrHelper.Sound.PlayCommonEffect(sfxId);
        Sequence seq;
        if (m_chatSeqs.TryGetValue(site, out seq) && seq != null)
        {
            seq.Kill(false);
        }
        seq = DOTween.Sequence();
        seq.AppendInterval(ShowTime);
        seq.OnComplete(() => node.gameObject.SetActive(false));
        m_chatSeqs[site] = seq;
    }
    #endregion

    private Transform GetSeat(enTableSite site)
    {
        Transform trans = GoHelper.Get<Transform>(transform, "pan_" + site.ToString().ToLower());
        m_seats[site] = trans;
        return trans;
    }

    private PlayOtherView GetOther(enTableSite site)
    {
        PlayOtherView other;
        m_others.TryGetValue(site, out other);
        return other;
    }

    private TablePlayerInfo GetPlayerInfo(enTableSite site)
    {
        CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        return proxy.GetPlayerInfoByPlayer(MgrHelper.Table.GetPlayerId(site));
    }

    private void SetOnSeat(Transform trans, enTableSite site, string node)
    {
        trans.SetParent(GoHelper.Get<Transform>(m_seats[site], node), false);
        trans.localPosition = Vector3.zero;
        trans.localScale = Vector3.one;
    }
}
