/*
 * Keeps the client-side state of one card table and moves it between the server socket and the
 * view layer. The plain classes at the top are filled by JsonUtil from server payload strings or
 * built as requests. CommonTableProxy registers its socket handlers when it is constructed. Each
 * handler deserializes a payload, updates the proxy's fields or other proxies, and passes the
 * result on as named facade notifications. The Send methods go the other way, turning local card
 * selections, stickers and gifts into named socket requests. OnInit must run with a table snapshot
 * before the seat lookups return anything, because until then players is an empty list.
 */
using UnityEngine;
using System;
using System.Collections.Generic; 
using DG.Tweening;
using TMPro;

/// <summary>
/// Full table snapshot, passed whole to CommonTableProxy.OnInit. Its list fields start out as empty
/// lists rather than null.
/// </summary>
public class CommonStatusRespondStatus
{
    public string state { get; set; }

    public int bet { get; set; }

    public int exp { get; set; }

    public int zone { get; set; }

    public Multiple multiple { get; set; }

    public List<TablePlayerInfo> players = new List<TablePlayerInfo>();

    public StateDataVo stateData = new StateDataVo();

    public List<PlayerCardSuit> history = new List<PlayerCardSuit>();

    public MyTableInfo me { get; set; }

    public List<EnemyInfo> enemys = new List<EnemyInfo>();
}

public class TablePlayerInfo
{
    public TablePlayerInfo()
    {

    }
    /// <summary>
    /// Builds a new player record by assigning all eight properties from info. The view
    /// notifications in ChangePlayerInfo use it so that they carry a separate TablePlayerInfo
    /// object rather than the list entry itself.
    /// </summary>
    public TablePlayerInfo(TablePlayerInfo info)
    {
        this.player = info.player;
        this.cardCount = info.cardCount;
        this.profile = info.profile;
        this.currency = info.currency;
        this.ready = info.ready;
        this.isBot = info.isBot;
        this.cardFitting = info.cardFitting;
        this.entryShow = info.entryShow;
    }

    public int player { get; set; }

    public int cardCount { get; set; }

    public BriefUserInfoVo profile { get; set; }

    public int currency { get; set; }

    public bool ready { get; set; }

    public bool isBot { get; set; }

    public int cardFitting { get; set; }

    public int entryShow { get; set; }
}

public class MsgCard
{
    public int suit { get; set; }

    public int rank { get; set; }
}

/// <summary>
/// One meld as it travels over the wire. type holds a string such as "pair" or "pass", produced by
/// Cards2PlayReq and read back by OnMoved.
/// </summary>
public class MsgCardSuit
{
    /// <summary>
    /// With NullValueHandling.Ignore, Newtonsoft leaves type out of the serialized JSON when it is
    /// null, instead of writing an explicit null.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
    public string type { get; set; }

    public List<MsgCard> cards { get; set; }
}

public class MyTableInfo
{
    public int player { get; set; }

    public bool doubleExp { get; set; }

    public bool countCard { get; set; }

    public bool historyRecord { get; set; }

    public bool highLevelAiAuto { get; set; }

    public List<MsgCard> cards { get; set; }
}

public class PlayerCardSuit
{
    public int player { get; set; }

    public MsgCardSuit meld { get; set; }
}

/// <summary>
/// Turn state from requestMove_s. The handler rewrites timeout before storing the object, so after
/// that it holds a remaining amount rather than the raw server value.
/// </summary>
public class StateDataVo
{
    public int player { get; set; }

    public bool isFirst { get; set; }

    public bool restrictRank3 { get; set; }

    public PlayerCardSuit lastMeld { get; set; }

    public int timeout { get; set; }

    [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
    public string firstRule { get; set; }

    /// <summary>
    /// Reads firstRule, not the restrictRank3 field. It is true only for the exact string "rank3",
    /// and false for null or any other value.
    /// </summary>
    public bool IsRestrictRank3()
    {
        if (this.firstRule == "rank3")
            return true;
        return false;
    }

    /// <summary>
    /// True only when every link of lastMeld.meld.cards is non-null and the list has at least one
    /// card. A missing lastMeld, a missing meld, a null list or an empty list all give false.
    /// </summary>
    public bool hasLastHandCards()
    {
        if (this.lastMeld != null
            && this.lastMeld.meld != null
            && this.lastMeld.meld.cards != null
            && this.lastMeld.meld.cards.Count > 0)
            return true;
        return false;
    }
}

public class JoinRes
{
    public JoinResult result { get; set; }
}

public class JoinResult
{
    public bool success { get; set; }
    public string roomType { get; set; }
    /// <summary>
    /// Left as a plain object, so the caller has to convert it into a concrete status type itself.
    /// </summary>
    public object status { get; set; }
}

public class StartRes
{
    public ClassicTableRespondStatus status { get; set; }
}
public class MoveRes
{ }

public class MovedRes
{
    public int player { get; set; }
    public MsgCardSuit meld { get; set; }
}

public class MovedViewData
{
    public int player { get; set; }
    public enB2Rule rule { get; set; }
    public CardListVo cards { get; set; }
}

public class AllMoveResult
{
    public int cardLeft { get; set; }

    public int cardLeftMultiplier { get; set; }

    public int cardScore { get; set; }

    public bool doubleExp { get; set; }

    public bool isBankruptcy { get; set; }

    public int currency { get; set; }

    public int exp { get; set; }

    public TreasureResult treasure { get; set; }

    public List<RewardCfgVo> reward = new List<RewardCfgVo>();

    public List<RewardCfgVo> luckySkillReward = new List<RewardCfgVo>();

    public string result = string.Empty;
}

/// <summary>
/// type_1 to type_3 in TreasureResult are all null by default, so a result may carry any subset of
/// the three treasure kinds.
/// </summary>
public class TreasureType1
{
    public int coin = default(int);
}

public class TreasureType2
{
    public List<RewardCfgVo> reward = null;
}

public class TreasureType3
{
    public int exp = default(int);
}

public class TreasureResult
{
    public TreasureType1 type_1 = null;
    public TreasureType2 type_2 = null;
    public TreasureType3 type_3 = null;
}

public class AllMovePlayer
{
    public int player { get; set; }

    public List<MsgCard> cards { get; set; }

    public AllMoveResult result { get; set; }

    public int accumulateCurrency { get; set; }

    public int accumulateExp { get; set; }

    public int resultCurrency { get; set; }

    public List<string> stamp { get; set; }

    public BriefUserInfoVo profile { get; set; }

    public bool isBot { get; set; }
}

public class AllMovedRes
{
    public List<AllMovePlayer> players { get; set; }

    public bool requestNext { get; set; }

    /// <summary>
    /// Sent by the server next to requestNext.
    /// </summary>
    public int requestNextDateline { get; set; }

    public Multiple multiple = default(Multiple);
}

public class EndRoomNotice
{
    public string reason;
}

public class GameStickerReq
{
    public string type { get; set; }

    public int value { get; set; }
}

public class GameStickerRes
{ }

public class GameNotiStrickerVo
{
    public int player { get; set; }

    public string type { get; set; }

    public int value { get; set; }
}

public class GameNotiStickerRes
{
    public GameNotiStrickerVo data { get; set; }
}

public class GameGiftReq
{
    public int to { get; set; }

    public int id { get; set; }

    public int quantity { get; set; }
}

public class GameGiftRes
{
    public GameGiftResult result { get; set; }
}

public class GameGiftResult
{
    public int to { get; set; }

    public int quantity { get; set; }

    public int giftId { get; set; }

    public int coinChange { get; set; }

    public int coin { get; set; }

    public int giftPoint { get; set; }

    public int giftPointChange { get; set; }
}

public class GameNotiGiftRes
{
    public int fromPlayer { get; set; }

    public int toPlayer { get; set; }

    public int giftId { get; set; }

    public int fromPlayerCoin { get; set; }

    public int coinChange { get; set; }

    public int toPlayerGiftPoint { get; set; }

    public int giftPointChange { get; set; }

    public int quantity { get; set; }
}

public class RequestNextRes
{
    public int player { get; set; }

    public bool next { get; set; }
}

public class MultipleStruct
{
    public int id = default(int);
    public int effectNum = default(int);
    public int multiple = default(int);
}

public class Multiple
{
    public int multiple;
    public MultipleStruct randomMultiple = default(MultipleStruct);

    /// <summary>
    /// One contribution to the table multiplier. Only entries whose type is "role" are counted by
    /// GetTalentSkillMultiple.
    /// </summary>
    public class PlayerRecord
    {
        public int player = default(int);
        public string type;
        public string subType;
        public int multiple = default(int);
    }

    /// <summary>
    /// Adds up the multiple of each history entry whose type is exactly "role". For example,
    /// entries (role, 2), (role, 3) and (item, 5) give 5. A null history gives 0, and so does a
    /// history with no role entries.
    /// </summary>
    public int GetTalentSkillMultiple()
    {
        if (history == null)
            return 0;
        int sum = 0;
        foreach (var item in history)
        {
            if (item.type == "role")
                sum += item.multiple;
        }
        return sum;
    }
    public List<PlayerRecord> history = new List<PlayerRecord>();
}

public class MultipleNotice
{
    public Multiple multiple = default(Multiple);
}

/// <summary>
/// Holds the live table state and owns the socket handlers for table events. The facade finds it
/// under NAME, and OnGift looks it up the same way.
/// </summary>
public class CommonTableProxy : Proxy
{
    public static string NAME = "CommonTableProxy";

    public List<TablePlayerInfo> players { get; set; }

    public string state { get; set; }

    public StateDataVo stateData { get; set; }

    public int bet { get; set; }

    public int exp { get; set; }

    public int zone { get; set; }

    public Multiple multiple { get; set; }

    public List<PlayerCardSuit> history { get; set; }

    public MyTableInfo me { get; set; }

    public List<EnemyInfo> enemys { get; set; }

    /// <summary>
    /// The B2 rule set is installed before any handler is registered, so Cards2PlayReq and the
    /// other card helpers use B2Rule from the first message on.
    /// </summary>
    public CommonTableProxy() : base(NAME)
    {
        CardRule.InitRule(new B2Rule());
        RegisterMessage();
        players = new List<TablePlayerInfo>();


    }

    /// <summary>
    /// Replaces every field with the snapshot's values, keeping the snapshot's lists as they are.
    /// It then hands me and players to the table manager before ResetTable is called.
    /// </summary>
    public void OnInit(CommonStatusRespondStatus result)
    {
        players = result.players;
        state = result.state;
        stateData = result.stateData;
        bet = result.bet;
        exp = result.exp;
        zone = result.zone;
        multiple = result.multiple;
        history = result.history;
        me = result.me;
        enemys = result.enemys;

        MgrHelper.Table.InitPlayerInfo(me, players);
        MgrHelper.Table.ResetTable();
    }

    public void PustTablePlayerInfo(TablePlayerInfo info)
    {
        players.Add(info);
    }

    /// <summary>
    /// Removes only the first seat with a matching number. The break is needed because removing
    /// from a List&lt;T&gt; inside its foreach makes the next iteration throw
    /// InvalidOperationException. An unknown seat number leaves the list unchanged.
    /// </summary>
    public void ExitTablePlayer(int player)
    {
        foreach (var p in players)
        {
            if (p.player == player)
            {
                players.Remove(p);
                break;
            }
        }
    }

    /// <summary>
    /// Applies a gift notice to the seat list. The sender's coin is written into its profile in
    /// place. The receiver's gift point is set on a TablePlayerInfo built with the copy
    /// constructor. Each change goes to the view as a (seat, info) pair. When fromPlayer equals
    /// toPlayer, both branches run for the same entry.
    /// </summary>
    public void ChangePlayerInfo(GameNotiGiftRes res)
    {
        if (players != null)
        {
            var proxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;

            foreach (var p in players)
            {

                if (p.player == res.fromPlayer)
                {
                    p.profile.coin = res.fromPlayerCoin;
                    // && binds tighter than ||, so AB tables always update currency, while
                    // PersonaRoom tables do so only when PersonalTableProxy reports a coin room.
                    if (MgrHelper.Table.GetTableType() == TableType.AB || MgrHelper.Table.GetTableType() == TableType.PersonaRoom && proxy.isCoinRoom(proxy.GetRoomType()))
                    {
                        p.currency = res.fromPlayerCoin;
                    }
                    {
                        var player = new TablePlayerInfo(p);
                        var prototype = new KeyValuePair<int, TablePlayerInfo>(p.player, player);
                        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_UPDATE_USER_PROFILE", prototype);
                    }
                }

                if (p.player == res.toPlayer)
                {
                    var player = new TablePlayerInfo(p);
                    player.profile.giftPoint = res.toPlayerGiftPoint;

                    var prototype = new KeyValuePair<int, TablePlayerInfo>(p.player, player);
                    AppFacade.Instance.SendNotification("VIEW_B2_TABLE_UPDATE_USER_PROFILE", prototype);
                }
            }
        }
    }

    /// <summary>
    /// Writes each talent effect's coin value into that seat's currency and sends one profile
    /// update per effect. After the loop it sends a single VIEW_B2_ROLE_TALENT_EFFECT_COIN
    /// notification.
    /// </summary>
    public void ChangePlayerCoin(List<TalentEffectCoin> talentEffect)
    {
        foreach (var e in talentEffect)
        {
            var player = GetPlayerInfoByPlayer(e.player);
            player.currency = e.coin;
            var pkg = new KeyValuePair<int, TablePlayerInfo>(e.player, player);
            AppFacade.Instance.SendNotification("VIEW_B2_TABLE_UPDATE_USER_PROFILE", pkg);
        }
        AppFacade.Instance.SendNotification("VIEW_B2_ROLE_TALENT_EFFECT_COIN");
    }

    /// <summary>
    /// Linear search by the profile uid. It returns the first match, or null if nothing matches.
    /// </summary>
    public TablePlayerInfo GetPlayerInfoByUid(int uid)
    {
        foreach (var item in players)
        {
            if (item.profile.uid == uid)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Linear search by seat number. It returns the first match, or null if nothing matches.
    /// </summary>
    public TablePlayerInfo GetPlayerInfoByPlayer(int player)
    {
        foreach (var item in players)
        {
            if (item.player == player)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Falls back to 0 when no multiplier data or no random multiplier has arrived.
    /// </summary>
    public int GetRadomEffectNum()
    {
        if (multiple != null && multiple.randomMultiple != null)
        {
            return multiple.randomMultiple.effectNum;
        }
        return 0;
    }

    /// <summary>
    /// Falls back to 1 rather than 0 while multiple is null, for example before OnInit or after a
    /// multipleNotify_s with no data.
    /// </summary>
    public int GetMultiple()
    {
        if (multiple != null)
        {
            return multiple.multiple;
        }
        return 1;
    }

    public int LastUseStickerTime = 0;
    public int LastUseGiftTime = 0;

    static SocketCallBackOne<MoveRes> sendM = null;
    static SocketCallBackOne<GameStickerRes> sendS = null;
    static SocketCallBackOne<GameGiftRes> sendG = null;
    /// <summary>
    /// The move is sent as a "playerMove" request with an empty reply callback, so no client state
    /// changes here. The played meld comes back later through moved_s.
    /// </summary>
    public void SendMove(enPlayOperationType type, CardListVo cards)
    {
        Debug.Log("我出牌~~~~~~");
        NetHelper.Instance.Send("playerMove",Cards2PlayReq(type, cards),(MoveRes res)=> { });
    }

    public void SendSticker(enMessageTab type, int value)
    {
        var req = new GameStickerReq();
        // enMessageTab.Emoji is sent as "emoji", and every other tab value as "predefineMessage".
        req.type = type == enMessageTab.Emoji ? "emoji" : "predefineMessage";
        req.value = value;

        NetHelper.Instance.Send("playerSendMessage", req, (GameStickerRes res) => { });
    }

    public void SendGift(int to, int id, int quantity)
    {
        var req = new GameGiftReq();
        req.to = to;
        req.id = id;
        req.quantity = quantity;

        NetHelper.Instance.Send("playerSendGift", req, (GameGiftRes res) => { });
    }

    public void SendUseHighLevelAITips()
    {
        // Sends a null payload. The server's answer arrives through s_use_highLevelAiTips, whose
        // handler only logs it.
        NetHelper.Instance.Send("c_use_highLevelAiTips",null);
    }

    /// <summary>
    /// Builds the wire meld. For a Play, B2RuleUtil classifies the selected cards and the rule is
    /// mapped to the server's name for it. For example, a full house becomes type "full_house"
    /// along with its cards. An unclassifiable selection, an unmapped rule and any non-Play
    /// operation all produce "pass". The strings must match the table in OnMoved for moves to
    /// round-trip.
    /// </summary>
    public static MsgCardSuit Cards2PlayReq(enPlayOperationType t, CardListVo cards)
    {
        var ret = new MsgCardSuit();
        if (t == enPlayOperationType.Play)
        {
            var meld = B2RuleUtil.GetCardSuit(cards);
            // A selection that forms no valid meld is logged and sent as a pass with an empty card
            // list, not with the selected cards.
            if (meld == null){
                Debug.Log("error");
                ret.type = "pass";
                ret.cards = new List<MsgCard>();
                return ret;
            }
            switch (meld.Rule)
            {
                case enB2Rule.Single:
                    ret.type = "single";
                    break;
                case enB2Rule.Pair:
                    ret.type = "pair";
                    break;
                case enB2Rule.Three:
                    ret.type = "three_of_a_kind";
                    break;
                case enB2Rule.Straight:
                    ret.type = "straight";
                    break;
                case enB2Rule.Flush:
                    ret.type = "flush";
                    break;
                case enB2Rule.Gourd:
                    ret.type = "full_house";
                    break;
                case enB2Rule.FourWithSingle:
                    ret.type = "four_of_a_kind";
                    break;
                case enB2Rule.StraightFlush:
                    ret.type = "straight_flush";
                    break;
                case enB2Rule.StraightWith13:
                    ret.type = "one_dragon";
                    break;
                default:
                    ret.type = "pass";
                    break;
            }
            ret.cards = Card2Msg(cards.GetCards());
        }
        else
        {
            ret.type = "pass";
            ret.cards = new List<MsgCard>();
        }
        return ret;
    }

    /// <summary>
    /// Maps each card to its integer rank and suit through enum casts. Msg2Card applies the inverse
    /// casts, so a CardVo list survives the round trip unchanged.
    /// </summary>
    public static List<MsgCard> Card2Msg(List<CardVo> cards)
    {
        var ret = new List<MsgCard>();
        foreach (var item in cards)
        {
            var c = new MsgCard();
            c.rank = (int)item.Num;
            c.suit = (int)item.Color;
            ret.Add(c);
        }
        return ret;
    }
    public static List<CardVo> Msg2Card(List<MsgCard> msgCards)
    {
        var ret = new List<CardVo>();
        foreach (var item in msgCards)
        {
            var n = (enCardNum)item.rank;
            var c = (enCardColor)item.suit;
            var card = new CardVo(n, c);
            ret.Add(card);
        }
        return ret;
    }

    /// <summary>
    /// Handles start_s. The snapshot goes to the ClassicTableProxy taken from the facade, not to
    /// this instance. The view start is wrapped in func, so it runs at once, or after two seconds
    /// when PlayMediator reports its skeleton as active.
    /// </summary>
    void OnStart(NetMsg msg)
    {
        var proxy = AppFacade.Instance.RetrieveProxy(ClassicTableProxy.NAME) as ClassicTableProxy;
        var media = AppFacade.Instance.RetrieveMediator("CommonTableMediator") as CommonTableMediator;
        var playMediator = AppFacade.Instance.RetrieveMediator("PlayMediator") as PlayMediator;
        var res = JsonUtil.DeserializeJsonToObject<StartRes>(msg.res.payload);
        proxy.OnInit(res.status);
        
        System.Action func = () => {
            media.GameStart();
            // A non-empty enemy list starts the versus effect, which gets the whole status. With
            // no enemies, the plain start notification is sent.
            if (res.status.enemys.Count > 0)
            {
                AppFacade.Instance.SendNotification("VIEW_B2_TABLE_ON_VS_EFFECT", res.status);
            }
            else
            {
                AppFacade.Instance.SendNotification("VIEW_B2_TBALE_ON_START");
            }
            

            // Only when the seat in stateData.player belongs to the local user is that player
            // marked TablePlaying.
            var site = MgrHelper.Table.GetPlayerSite(stateData.player);
            if (site == enTableSite.Me)
            {
                var p = MgrHelper.Table.GetPlayer(stateData.player);
                p.State = enPlayerState.TablePlaying;
            }
        };
        if (playMediator.GetSkeletonActive())
        {
            // A DOTween sequence with only a 2-second interval works as a timer here. func runs
            // from OnComplete.
            var seq = DOTween.Sequence();
            seq.AppendInterval(2);
            seq.OnComplete(() => {
                func();
            });
        }
        else
        {
            func();
        }
    }

    void OnRoomEnd(NetMsg msg)
    {
        Debug.Log("牌局END");
        var res = JsonUtil.DeserializeJsonToObject<EndRoomNotice>(msg.res.payload);
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_ROOM_END", res.reason);
    }

    void OnRoomCancle(NetMsg msg)
    {
        UIHelper.ShowMsgBoxWithMiddleBtn("Invalid Error ! Try to restart this game!",false);
    }

    /// <summary>
    /// Stores the new multiplier even when it is null. In that case no notification is sent, and
    /// GetMultiple falls back to 1 from then on.
    /// </summary>
    void OnMultipe(NetMsg msg)
    {
        var res = JsonUtil.DeserializeJsonToObject<MultipleNotice>(msg.res.payload);
        multiple = res.multiple;
        if (multiple == null)
        {
            return;
        }
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_MULTIPLE_NOTICE", multiple.multiple);
    }

    void OnRadomMultipe(NetMsg msg)
    {
        var res = JsonUtil.DeserializeJsonToObject<MultipleNotice>(msg.res.payload);
        AppFacade.Instance.SendNotification("VIEE_B2_TABLE_RADOM_MULTIPLE_NOTICE");
    }

    void OnRequestNextNotify(NetMsg msg)
    {
        var res = JsonUtil.DeserializeJsonToObject<RequestNextRes>(msg.res.payload);
        Debug.LogFormat("玩家: {0}, 繼續 = {1}", res.player, res.next);
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_PLAYER_NEXT_CONTINUE", res);
    }

    /// <summary>
    /// Subtracting the message dateline turns the absolute timeout into the amount left. For
    /// example, timeout 1030 with dateline 1000 becomes 30. The adjusted object then replaces
    /// stateData before the view is told.
    /// </summary>
    void OnRequestMove(NetMsg msg)
    {
        var res = JsonUtil.DeserializeJsonToObject<StateDataVo>(msg.res.payload);
        Debug.LogFormat("等待玩家{0}出牌",res.player);
        res.timeout = res.timeout - msg.res.dateline;
        stateData = res;
        AppFacade.Instance.SendNotification("VIEW_B2_TABEL_REQ_MOVE", res);
    }

    /// <summary>
    /// Turns a moved_s meld back into a rule and a card list for the view, and tells the view to
    /// hide the first-turn tips.
    /// </summary>
    void OnMoved(NetMsg msg)
    {
        var res = JsonUtil.DeserializeJsonToObject<MovedRes>(msg.res.payload);
        Debug.LogFormat("玩家{0}出牌", res.player);

        var pkg = new MovedViewData();
        pkg.player = res.player;
        switch (res.meld.type)
        {
            case "pass":
                pkg.rule = enB2Rule.Pass;
                break;
            case "single":
                pkg.rule = enB2Rule.Single;
                break;
            case "pair":
                pkg.rule = enB2Rule.Pair;
                break;
            case "three_of_a_kind":
                pkg.rule = enB2Rule.Three;
                break;
            case "straight":
                pkg.rule = enB2Rule.Straight;
                break;
            case "flush":
                pkg.rule = enB2Rule.Flush;
                break;
            case "full_house":
                pkg.rule = enB2Rule.Gourd;
                break;
            case "four_of_a_kind":
                pkg.rule = enB2Rule.FourWithSingle;
                break;
            case "straight_flush":
                pkg.rule = enB2Rule.StraightFlush;
                break;
            case "one_dragon":
                pkg.rule = enB2Rule.StraightWith13;
                break;
            // Any unknown type string is logged and shown as a pass, but its cards are still
            // converted and sent on.
            default:
                Debug.LogFormat("Cards Error, Invalid meld type = {0}", res.meld.type);
                pkg.rule = enB2Rule.Pass;
                break;
        }

        var cards = Msg2Card(res.meld.cards);
        pkg.cards = new CardListVo(cards);
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_SEND_MOVE_RES", pkg);

        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_HIDE_1STTIPS"); 
    }

    /// <summary>
    /// The view gets the full result first. Then the local user's entry, found by uid, has seven
    /// profile fields written into UserProxy.UserInfo. The loop stops at the first match, and a
    /// null players list skips this step.
    /// </summary>
    void OnAllMoved(NetMsg msg)
    {
        var res = JsonUtil.DeserializeJsonToObject<AllMovedRes>(msg.res.payload);
        AppFacade.Instance.SendNotification("VIEW_B2_TABEL_ALL_MOVE", res);

        var proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        if (res.players != null)
        {
            foreach (var pkg in res.players)
            {
                if (pkg.profile.uid == proxy.UserInfo.uid)
                {
                    var profile = pkg.profile;
                    proxy.UserInfo.title = profile.title;
                    proxy.UserInfo.exp = profile.exp;
                    proxy.UserInfo.level = profile.level;
                    proxy.UserInfo.coin = profile.coin;
                    proxy.UserInfo.giftPoint = profile.giftPoint;
                    proxy.UserInfo.vip = profile.vip;
                    proxy.UserInfo.gameStat = profile.gameStat;
                    break;
                }
            }
        }


    }

    void OnSticker(NetMsg msg)
    {
        var prototype = JsonUtil.DeserializeJsonToObject<GameNotiStrickerVo>(msg.res.payload);
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_MESSAGE_NOTI_USE", prototype);
    }

    /// <summary>
    /// Tells the view about the gift first, then updates the seat list through the registered
    /// CommonTableProxy. When the sender is the local seat, the user's global coin balance is
    /// updated as well.
    /// </summary>
    void OnGift(NetMsg msg)
    {
        var prototype = JsonUtil.DeserializeJsonToObject<GameNotiGiftRes>(msg.res.payload);
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_SEND_GIFT_RES", prototype);
        var proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        proxy.ChangePlayerInfo(prototype);

        var site = MgrHelper.Table.GetPlayerSite(prototype.fromPlayer);
        if(site == enTableSite.Me)
        {
            var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            userProxy.UpdateUserCoin(prototype.fromPlayerCoin);
        }
    }

    void OnUseHighLevelAITips(NetMsg msg)
    {
        Debug.Log(msg.res.payload);
    }

    /// <summary>
    /// Maps server event names to handlers. Each name must match what the server sends, otherwise
    /// that event is never handled.
    /// </summary>
    void RegisterMessage()
    {
        NetHelper.Instance.Register("start_s", OnStart);
        NetHelper.Instance.Register("requestMove_s", OnRequestMove);
        NetHelper.Instance.Register("moved_s", OnMoved);
        NetHelper.Instance.Register("allMoved_s", OnAllMoved);
        NetHelper.Instance.Register("sendMessage_s", OnSticker);
        NetHelper.Instance.Register("sendGift_s", OnGift);

        NetHelper.Instance.Register("s_use_highLevelAiTips",OnUseHighLevelAITips);
        NetHelper.Instance.Register("requestNext_s", OnRequestNextNotify);
        NetHelper.Instance.Register("roomEnd_s", OnRoomEnd);
        NetHelper.Instance.Register("roomCancel_s", OnRoomCancle);
        NetHelper.Instance.Register("multipleNotify_s", OnMultipe);
        NetHelper.Instance.Register("randomMultiple_s", OnRadomMultipe);
    }

    static Dictionary<string, int> emotionMap;
}

/// <summary>
/// A serializable pair of an action type and its callback, with isActive and isOver flags.
/// </summary>
[Serializable]
public class ActionCallBack
{
    public ActionType actionType;

    public DealCallBack action;

    public bool isActive;

    public bool isOver;
}
