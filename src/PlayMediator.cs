/*
 * A PureMVC mediator that connects the card table's PlayView to the shared table data. Most public
 * methods pass straight through to the view. A few first read CommonTableProxy and the table
 * manager from MgrHelper.Table to turn player ids into table seats, for example to refresh ready
 * states, fill the treasure panel or deal cards. Dealing is asynchronous: the view animates it,
 * and its callback then announces the end of the deal, may advance the table state and enables the
 * rule tip buttons. Incoming notifications trigger gift animations, chat stickers and texts, and
 * panel toggles, and all of them are ignored while the view is inactive.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class PlayMediator : Mediator, IMediator
{
    /// <summary>
    /// Key under which the mediator is registered with the facade; it is also passed to the base
    /// constructor.
    /// </summary>
    public const string NAME = "PlayMediator";

    //出牌协程
    private Sequence m_reqSequence;
    //Pass协程
    private Sequence m_passSequence;
    //清除pass状态
    private Sequence m_clearPassSequence;
    //我作为庄家
    private int m_myOperator = 0;
    //规则类型
    private static Dictionary<string, int> s_ruleOrder = null;
    private static Comparison<CardVo> s_compare = null;

    private int m_passTimeOut = 5;

    /// <summary>
    /// The view is stored as the base ViewComponent, and the private View property casts it back to
    /// PlayView for every forwarding call.
    /// </summary>
    public PlayMediator(PlayView mainView) : base(NAME, mainView)
    { }

    /// <summary>
    /// 设置玩家信息
    /// </summary>
    public void SetUserInfo(enTableSite site, TablePlayerInfo playerInfo)
    {
        View.SetUserInfo(site, playerInfo);
    }

    public void SetUserState(enTableSite site, enPlayerGameState state, int clockTime = 0)
    {
        View.SetUserState(site, state, clockTime);
    }

    /// <summary>
    /// 是否开启过骨骼动画
    /// </summary>
    public bool GetSkeletonActive()
    {
        return View.GetSkeletonActive();
    }

    /// <summary>
    /// 更新玩家开局状态
    /// </summary>
    public void UpdateAllPlayerState()
    {
        // Each player in the proxy is mapped from player id to seat, and the view is refreshed
        // with that player's ready state.
        CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        B2TableMgr mgr = MgrHelper.Table;
        foreach (TablePlayerInfo info in proxy.players)
        {
            enTableSite site = mgr.GetPlayerSite(info.player);
            Player player = mgr.GetPlayer(info.player);
            // The state is written to the Player object before it is displayed, so the table
            // manager and the view agree: ready becomes Ready, and anything else becomes None,
            // which clears any earlier state.
            player.GameState = info.ready ? enPlayerGameState.Ready : enPlayerGameState.None;
			SetUserState(site, player.GameState);
        }
    }

    public void ClearPass(enTableSite curSite)
    {
        View.ClearPass(curSite);
    }

    public void SetMyGameCtrl(GameBtnCtrl btnCtrl)
    {
        View.SetMyGameCtrl(btnCtrl);
    }

    public void SetGameInit(enTableSite site, int timeout, GameBtnCtrl btnCtrl, bool nextPlayerOneCardsTips)
    {
        View.SetGameInit(site, timeout, btnCtrl, nextPlayerOneCardsTips);
    }

    public void DoPlayCards(enTableSite site, Player player, CardListVo cards)
    {
        View.DoPlayCards(site, player, cards);
    }

    public void Pass(enTableSite site, Player player)
    {
        View.Pass(site, player);
    }

    public List<CardVo> GetSelectCards()
    {
        return View.GetSelectCards();
    }

    public void SetActiveTipsCtrl(Dictionary<enB2Rule, bool> dict)
    {
        View.SetActiveTipsCtrl(dict);
    }

    public void DealCards(enTableSite site, List<CardVo> cards, int num, float interval, DealCallBack callback)
    {
        View.DealCards(site, cards, num, interval, callback);
    }

    //设置我的手牌是否可以操作
    public void SetActiveMeCtrl(bool active)
    {
        View.SetActiveMeCtrl(active);
    }

    public void OnClickCards(CardListVo tipsCards)
    {
        View.OnClickCards(tipsCards);
    }

    /// <summary>
    /// 点击Pass按钮回调
    /// </summary>
    public void OnClick_Pass()
    {
        View.OnClick_Pass();
    }

    /// <summary>
    /// 点击重选按钮回调
    /// </summary>
    public void OnClickReset()
    {
        View.OnClickReset();
    }

    /// <summary>
    /// 更新按钮状态
    /// </summary>
    public void UpdateCtrlBtnState(bool active)
    {
        View.UpdateCtrlBtnState(active);
    }

    /// <summary>
    /// 更新出牌按钮状态
    /// </summary>
    public void UpdateBtn_Play(bool active)
    {
        View.UpdateBtn_Play(active);
    }

    public void Reset()
    {
        View.Reset();
    }

    /// <summary>
    /// 隐藏财宝界面
    /// </summary>
    public void HideTreasurePanel()
    {
        View.HideTreasurePanel();
    }

    /// <summary>
    /// 隐藏倍数图示
    /// </summary>
    public void HideNodeLegend()
    {
        View.HideNodeLegend();
    }

    //清理
    public void ClearTableCards()
    {
        View.ClearTableCards();
    }

    //清理
    public void ClearGameMultipleData()
    {
        // Only the proxy's multiple data is reset here, and the view is not touched; if the proxy
        // is not registered, the call does nothing.
        CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        if (proxy != null)
        {
            proxy.multiple = null;
        }
    }

    //SetRevengeEffect
    public void SetRevengeEffect(enTableSite site, BriefUserInfoVo info)
    {
        View.SetRevengeEffect(site, info);
    }

    public void ShowWinEffect(enTableSite site, float delay, float durtion)
    {
        View.ShowWinEffect(site, delay, durtion);
    }

    public void NotifyHandCardsRect()
    {
        View.NotifyHandCardsRect();
    }

    public void StartAutoPlay(bool showTips)
    {
        View.StartAutoPlay(showTips);
    }

    public void StopAutoPlay(bool showTips)
    {
        View.StopAutoPlay(showTips);
    }
    public void HideAutoPlay()
    {
        View.HideAutoPlay();
    }

    public void ShowPanTreasure()
    {
        CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        B2TableMgr table = MgrHelper.Table;

        List<TablePlayerInfo> players = proxy.players;

        // Each call flips the panel between shown and hidden, but the content is re-initialised
        // and refilled from every player's profile treasure in both cases.
        View.SetPanTreasureActive(!View.GetPanTreasureActive());
    	View.NodelTreasureInit();

        foreach (TablePlayerInfo player in players)
        {
            enTableSite site = table.GetPlayerSite(player.player);
            View.SetTreasureContent(site, player.profile.treasure);
        }
    }

    public void EndPlayerClock()
    {
        View.EndPlayerClock();
    }
    #region 发牌

    //发牌是一个异步的过程
    public void DoDeal()
    {
        CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        // Opponent card counts are picked by seat (Next, Face, Front); any seat that no player
        // maps to keeps a count of 0, and the local hand is passed as actual cards rather than a
        // count.
        int nNum = 0, fNum = 0, rNum = 0;

        B2TableMgr table = MgrHelper.Table;

        foreach (TablePlayerInfo info in proxy.players)
        {
            enTableSite site = table.GetPlayerSite(info.player);
            if (site == enTableSite.Next)
            {
                nNum = info.cardCount;
            }
            else if (site == enTableSite.Face)
            {
                fNum = info.cardCount;
            }
            else if (site == enTableSite.Front)
            {
                rNum = info.cardCount;
            }
        }

        DoDeal(proxy.me.cards, nNum, fNum, rNum);
    }

    private void DoDeal(List<MsgCard> cards, int nextNum, int faceNum, int frontNum)
    {
        Debug.Log("------- 发牌！");
        // Server cards are converted and sorted with CardRule.SortOrder before the view lays out
        // the hand.
        List<CardVo> voList = CommonTableProxy.Msg2Card(cards);
        voList.Sort(CardRule.SortOrder);

        B2TableMgr tableMgr = MgrHelper.Table;

        // The view receives the table state at the moment dealing starts; everything in the lambda
        // runs only after the deal animation finishes.
        View.DoDeal(tableMgr.State, voList, nextNum, faceNum, frontNum, () =>
        {
            AppFacade.Instance.SendNotification("VIEW_B2_TABLE_GAME_DEAL_END");

            // If the game reached ResultEnd or was reset to None while the animation ran, the
            // state is left as it is, so a finished or cleared table is not pushed back into play.
            if (tableMgr.State != enTableState.ResultEnd && tableMgr.State != enTableState.None)     //进入发牌阶段
            {
                tableMgr.State = enTableState.RequestMove;
            }

            Debug.Log("------- 发牌结束！");
            //设置牌规则
            InitRuleCtrl();
        });
    }


    //设置提示按钮状态
    void InitRuleCtrl()
    {
        // Tip button states are built by rule: a rule is enabled when the AI helper finds at least
        // one playable group for the local hand against the front player's cards. For example, two
        // candidate groups gives true, while null or an empty list gives false.
        Dictionary<enB2Rule, bool> dict = new Dictionary<enB2Rule, bool>();

        B2TableMgr table = MgrHelper.Table;
        Player player = table.GetPlayer(enTableSite.Me);
        for (int i = 0; i < B2Rule.cardGroupArray.Length; i++)
        {
            enB2Rule rule = B2Rule.cardGroupArray[i];
            List<CardListVo> list = B2AIUtil.GetAllTipsCardSuit(rule, player, player.HandCard, table.FrontPlayer, table.FrontCards, true);
            bool state = list != null && list.Count > 0;
            // Dictionary.Add throws on a repeated key, so each rule may appear only once in
            // cardGroupArray.
            dict.Add(rule, state);
        }

        SetActiveTipsCtrl(dict);
    }
    #endregion

    private PlayView View
    {
        get { return (PlayView)ViewComponent; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        // Only the names in this list reach HandleNotification, and a name has an effect only if
        // it also has a matching case in the switch.
        IList<string> NotificationList = new List<string>();
        NotificationList.Add("VIEW_HALL_GOTO_GAME");

        NotificationList.Add("VIEW_B2_TABLE_SEND_GIFT_RES");
        NotificationList.Add("VIEW_B2_TABLE_MESSAGE_USE_TEXT");
        NotificationList.Add("VIEW_B2_TABLE_MESSAGE_USE_EMOJI");
        NotificationList.Add("VIEW_B2_TABLE_MESSAGE_NOTI_USE");
        NotificationList.Add("VIEW_B2_TABLE_SHOW_MULTIPLE_PAN");
        NotificationList.Add("VIEW_B2_TABLE_HIDE_MULTIPLE_PAN");
        NotificationList.Add("VIEW_B2_TABLE_UPDATE_MULTIPLE_INFO");
        NotificationList.Add("VIEW_B2_TABLE_HIDE_1STTIPS");
        NotificationList.Add("VIEW_B2_TABLE_AUTO_HIGH");
        NotificationList.Add("VIEW_B2_TABLE_CLICK_TREASURE");
        return NotificationList;
    }

    public override void HandleNotification(INotification noti)
    {
        // Notifications that arrive while the view is inactive are dropped, not queued.
        if (!View.isActive()) return;
        
        switch (noti.Name)
        {
            case "VIEW_B2TABLE_RESULT_INIT":
                break;
            case "VIEW_B2_TABLE_SEND_GIFT_RES":   //使用礼物通知
                OnUseGit(noti.Body as GameNotiGiftRes);
                break;
            
            case "VIEW_B2_TABLE_MESSAGE_USE_TEXT":
                // The body must be a boxed int; any other type throws InvalidCastException when it
                // is unboxed.
                int nTextId = (int)noti.Body;
                SendMessage(nTextId, enMessageTab.Text);
                break;
            
            case "VIEW_B2_TABLE_MESSAGE_USE_EMOJI":
                int emojiId = (int)noti.Body;
                SendMessage(emojiId, enMessageTab.Emoji);
                break;
            
            case "VIEW_B2_TABLE_MESSAGE_NOTI_USE":
                OnNotifyUseSticker(noti.Body as GameNotiStrickerVo);
                break;
            
            case "VIEW_B2_TABLE_SHOW_MULTIPLE_PAN":
                View.ShowLegendPan();
                break;
            
            case "VIEW_B2_TABLE_HIDE_MULTIPLE_PAN":
                View.HideNodeLegend();
                break;
            
            case "VIEW_B2_TABLE_UPDATE_MULTIPLE_INFO":
                View.UpdateMultipleInfo();
                break;
            
            case "VIEW_B2_TABLE_HIDE_1STTIPS":
                View.Hide1stTips();
                break;
            case "VIEW_B2_TABLE_AUTO_HIGH":
                // The body is a boxed bool that switches the AI animator on or off.
                View.SetAIAnimator((bool)noti.Body);
                break;
            case "VIEW_B2_TABLE_CLICK_TREASURE":
                ShowPanTreasure();
                break;
            default:
                break;
        }
    }

    private void OnUseGit(GameNotiGiftRes data)
    {
        string icon = GiftCfg.GetGiftIcon(data.giftId);
        string gift = GiftCfg.GetGiftAnimation(data.giftId);
        // The sender and receiver seats are looked up separately, so the animation travels from
        // one player's seat to the other's.
        enTableSite toSite = MgrHelper.Table.GetPlayerSite(data.toPlayer);
        enTableSite fromSite = MgrHelper.Table.GetPlayerSite(data.fromPlayer);
        int num = data.quantity;
        View.ShowGiftAnimation(icon, gift, fromSite, toSite, num);

        //打开使用礼物的CD时间
        if (fromSite == enTableSite.Me)
        {
            CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
            proxy.LastUseGiftTime = TJTimeMgr.Instance.GetServerTime();
        }
    }

    private void SendMessage(int value, enMessageTab type)
    {
        CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        // The sticker is sent through the proxy first and then shown at once at the local seat.
        // The server echo of it is later ignored in OnNotifyUseSticker, so it is not shown twice.
        proxy.SendSticker(type, value);
        if (type == enMessageTab.Emoji) {
            string spriteName = StickerUtil.GetStickerAsset(value);
            string bubble = MessageEmojiCfg.GetAnim(value);

            // The config value is parsed as an int, so a value that is not numeric throws
            // FormatException before anything is shown.
            int sfxId = int.Parse(MessageEmojiCfg.GetSfxId(value));
            View.ShowStickerAnimation(spriteName, bubble, sfxId, enTableSite.Me);
            // Only emoji sends record the last sticker time; text messages leave it unchanged.
            proxy.LastUseStickerTime = TJTimeMgr.Instance.GetServerTime();

        } else {
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            LanguageVo text = MessageTextCfg.GetText(value);
            string content = MultLanguageUtil.Get(text);

            int role = userProxy.UserInfo.role;
            // The voice clip for the text depends on the sex derived from the local user's role.
            int sex = RoleCfg.GetSex(role);

            int sfxId = MessageTextCfg.GetSfxId(value, sex);
            View.ShowMessageText(content, sfxId, enTableSite.Me);
        }
    }

    private void OnNotifyUseSticker(GameNotiStrickerVo vo)
    {
        // A null body is ignored quietly instead of throwing.
        if (vo == null)
        {
            return;
        }
        B2TableMgr table = MgrHelper.Table;
        enTableSite site = table.GetPlayerSite(vo.player);
        // The local player's own messages were already shown when sent. In CupRoom tables, other
        // players' messages are shown only while the state is RequestMove.
        if (site == enTableSite.Me || (table.GetTableType() == TableType.CupRoom && table.State != enTableState.RequestMove))
        {
            return;
        }
        // A value of zero or below is treated as no sticker and skipped.
        if (vo.value <= 0) return;
        // The message type arrives as a string: exactly "emoji" gives the emoji path, and any
        // other value is handled as a text id.
        if (vo.type == "emoji")
        {
            string spriteName = StickerUtil.GetStickerAsset(vo.value);
            string bubble = MessageEmojiCfg.GetAnim(vo.value);

            int sfxId = int.Parse(MessageEmojiCfg.GetSfxId(vo.value));
            View.ShowStickerAnimation(spriteName, bubble, sfxId, site);
        }
        else
        {
            LanguageVo text = MessageTextCfg.GetText(vo.value);
            string content = MultLanguageUtil.Get(text);

            // The voice sex comes from the sending player's role, not the local user's, so each
            // seat speaks with its own voice.
            int role = MgrHelper.Table.GetPlayer(vo.player).UserInfo.role;
            int sex = RoleCfg.GetSex(role);

            int sfxId = MessageTextCfg.GetSfxId(vo.value, sex);
            View.ShowMessageText(content, sfxId, site);
        }

    }
}
