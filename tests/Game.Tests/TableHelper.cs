using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Seats a table as the program does: the table manager as Main adds it, CommonTableProxy as
/// LoadingCommand registers it, start_s through CommonTableProxy.OnInit, moves as the mediator
/// takes moved_s. Cards are written "3d 10s Ah": rank, then d c h s.
/// </summary>
static class TableHelper
{
    public static CommonTableProxy Proxy;

    static readonly List<KeyValuePair<enPlayOperationType, List<CardVo>>> s_moves = new List<KeyValuePair<enPlayOperationType, List<CardVo>>>();

    /// <summary> Stands where CommonTableMediator listens for the local player's move. </summary>
    class MoveListener : Mediator
    {
        public MoveListener() : base("TableTestMoveListener") { }

        public override IList<string> ListNotificationInterests()
        {
            return new List<string> { "VIEW_B2_TABLE_SEND_MOVE_REQ" };
        }

        public override void HandleNotification(INotification notification)
        {
            s_moves.Add((KeyValuePair<enPlayOperationType, List<CardVo>>)notification.Body);
        }
    }

    public static List<CardVo> C(string cards)
    {
        return cards.Split(' ').Select(s => new CardVo(Num(s.Substring(0, s.Length - 1)), (enCardColor)("dchs".IndexOf(s[s.Length - 1]) + 1))).ToList();
    }

    static enCardNum Num(string rank)
    {
        int i = new[] { "A", "J", "Q", "K" }.ToList().IndexOf(rank);
        return i < 0 ? (enCardNum)int.Parse(rank) : i == 0 ? enCardNum.enA : (enCardNum)(10 + i);
    }

    /// <summary> Low to high, as C writes them. </summary>
    public static string S(IEnumerable<CardVo> cards)
    {
        return string.Join(" ", cards.OrderBy(c => B2Rule.GetCardCompareValue(c)).Select(c =>
            (c.Num == enCardNum.enA ? "A" : (int)c.Num > 10 ? "JQK"[(int)c.Num - 11].ToString() : ((int)c.Num).ToString()) + "dchs"[(int)c.Color - 1]));
    }

    /// <summary> I sit at seat 1; Next, Face and Front hold counts[0..2] cards. </summary>
    public static B2TableMgr Start(string myCards, int[] counts = null, bool isFirst = false, string firstRule = "rank3")
    {
        AppFacade facade = AppFacade.Instance;
        facade.RemoveMgr("B2TableMgr");
        FrameLoop.Step(0f); // the old table goes at the frame's end, as in Unity, with any move it still owes
        B2TableMgr table = facade.AddMgr<B2TableMgr>("B2TableMgr");
        facade.RemoveProxy(CommonTableProxy.NAME);
        Proxy = new CommonTableProxy();
        facade.RegisterProxy(Proxy);
        if (!facade.HasMediator("TableTestMoveListener"))
        {
            facade.RegisterMediator(new MoveListener());
        }
        counts = counts ?? new[] { 13, 13, 13 };
        var status = new CommonStatusRespondStatus();
        var hand = C(myCards);
        status.me = new MyTableInfo { player = 1, cards = hand.Select(c => new MsgCard { rank = (int)c.Num, suit = (int)c.Color }).ToList() };
        for (int i = 0; i < 4; i++)
        {
            status.players.Add(new TablePlayerInfo { player = i + 1, cardCount = i == 0 ? hand.Count : counts[i - 1], profile = new BriefUserInfoVo() });
        }
        status.stateData = new StateDataVo { player = 1, isFirst = isFirst, firstRule = firstRule };
        Proxy.OnInit(status);
        return table;
    }

    /// <summary> A move as moved_s brings it: new card objects, "" for a pass. </summary>
    public static void Move(B2TableMgr table, enTableSite site, string cards)
    {
        var list = new CardListVo(cards == "" ? new List<CardVo>() : C(cards));
        table.GetPlayer(site).RemoveHandCards(list);
        table.OnPlayCards(site, list);
    }

    /// <summary> requestMove_s for me, to act from now on. </summary>
    public static void RequestMe(B2TableMgr table)
    {
        Proxy.stateData.isFirst = false;
        table.OnReqMove(enTableSite.Me, TJTimeMgr.Instance.GetServerTime());
    }

    /// <summary> The move the table made for me in one frame, if any. </summary>
    public static KeyValuePair<enPlayOperationType, List<CardVo>>? AutoMove()
    {
        s_moves.Clear();
        FrameLoop.Step(0.02f);
        return s_moves.Count == 0 ? null : s_moves[0];
    }
}
