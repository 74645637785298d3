using System.Collections.Generic;
using Xunit;
using static TableHelper;

/// <summary> Auto-play, hints and the card log of TableMgr, through B2AIUtil. </summary>
[Collection("table")]
public class TableAITests
{
    const string Hand = "3d 4c 5h 6s 7d 9c 9h Kd Ks 2s Ad Jc Qs";

    static string AutoPlay(bool highLevel)
    {
        // The flags are static and shared by every test in the "table" collection, so the finally
        // block always clears them, even when an assert fails.
        GameCacheData.IsOpenAutoPlay = true;
        GameCacheData.IsUseHighLevelAI = highLevel;
        try
        {
            var move = AutoMove();
            Assert.NotNull(move);
            // A pass reads as "pass" and a play as its cards, so each theory row can give either
            // one as a single string.
            return move.Value.Key == enPlayOperationType.Pass ? "pass" : S(move.Value.Value);
        }
        finally
        {
            GameCacheData.IsOpenAutoPlay = false;
            GameCacheData.IsUseHighLevelAI = false;
        }
    }

    [Theory]
    [InlineData(true, "3d 4c 5h 6s 7d")]
    [InlineData(false, "3d")]
    public void AutoPlayOpensWithTheThreeOfDiamonds(bool highLevel, string expected)
    {
        // The full hand holds 3d. The high-level AI opens with the straight that contains it, and
        // the low-level AI opens with 3d alone.
        B2TableMgr table = Start(Hand, null, true);
        table.OnReqMove(enTableSite.Me, TJTimeMgr.Instance.GetServerTime());
        Assert.Equal(expected, AutoPlay(highLevel));
    }

    [Theory]
    [InlineData(true, 13, "8d", "Jc")]
    [InlineData(false, 13, "8d", "9c")]
    [InlineData(true, 13, "8d 8c", "9c 9h")]
    [InlineData(true, 1, "8d", "2s")]
    [InlineData(false, 1, "8d", "2s")]
    [InlineData(false, 13, "10d Jd Qd Kd Ah", "pass")]
    public void AutoPlayFollows(bool highLevel, int nextCount, string front, string expected)
    {
        // Substring(3) drops "3d ", which leaves a 12-card hand. nextCount is the size of the next
        // player's hand. At 1, both levels play the highest single, 2s.
        B2TableMgr table = Start(Hand.Substring(3), new[] { nextCount, 13, 13 });
        Move(table, enTableSite.Front, front);
        RequestMe(table);
        Assert.Equal(expected, AutoPlay(highLevel));
    }

    [Theory]
    [InlineData(true, 13, "4c")]
    [InlineData(true, 1, "9c 9h")]
    [InlineData(false, 1, "2s")]
    public void AutoPlayLeadsFree(bool highLevel, int nextCount, string expected)
    {
        // 8c is added and played, and the three passes that follow give Me a free lead with the
        // 12-card hand.
        B2TableMgr table = Start(Hand.Substring(3) + " 8c", new[] { nextCount, 13, 13 });
        Move(table, enTableSite.Me, "8c");
        Move(table, enTableSite.Next, "");
        Move(table, enTableSite.Face, "");
        Move(table, enTableSite.Front, "");
        RequestMe(table);
        Assert.Equal(expected, AutoPlay(highLevel));
    }

    [Fact]
    public void LastHandThatIsOneLegalPlayGoesAtItsTime()
    {
        B2TableMgr table = Start("7d 7c", new[] { 5, 5, 5 });
        Move(table, enTableSite.Front, "5d 5c");
        Assert.True(table.IsLastOneSuitValid(table.GetPlayer(enTableSite.Me)));
        int now = TJTimeMgr.Instance.GetServerTime();
        table.OnReqMove(enTableSite.Me, now + 100);
        // The request is due at now + 100, so nothing is played until the server clock reaches it.
        Assert.Null(AutoMove());
        TJTimeMgr.Instance.OnSyncServerTime(now + 100);
        var move = AutoMove();
        Assert.Equal(enPlayOperationType.Play, move.Value.Key);
        Assert.Equal("7d 7c", S(move.Value.Value));
        // Once the last hand has been played, there is nothing more to auto-play.
        Assert.Null(AutoMove());
        // The clock is put back so the next step and later tests do not start from the advanced
        // time.
        TJTimeMgr.Instance.OnSyncServerTime(now);

        Move(table, enTableSite.Front, "8d 8c");
        // 7d 7c cannot beat 8d 8c, so the last hand is no longer a legal play.
        Assert.False(table.IsLastOneSuitValid(table.GetPlayer(enTableSite.Me)));
    }

    [Fact]
    public void HintCyclesThroughWhatBeatsTheLastPlayThenPasses()
    {
        B2TableMgr table = Start(Hand.Substring(3));
        Move(table, enTableSite.Front, "10d");
        RequestMe(table);
        var hints = new List<string>();
        // Eight clicks over six hints show the wrap from 2s back to Jc.
        for (int i = 0; i < 8; i++)
        {
            hints.Add(S(table.OnClickCardsTips().GetCards()));
        }
        Assert.Equal(new[] { "Jc", "Qs", "Kd", "Ks", "Ad", "2s", "Jc", "Qs" }, hints);
        table.ResetTipsClickCnt();
        Assert.Equal("Jc", S(table.OnClickCardsTips().GetCards()));

        Move(table, enTableSite.Next, "2h 2d");
        RequestMe(table);
        // No hint beats the pair of twos, so the hint is null instead of a pass.
        Assert.Null(table.OnClickCardsTips());
    }

    [Fact]
    public void HandTypeButtonGivesEachFullHouseOfFiveCards()
    {
        // Gourd gives the full house of the 7s with the 9s first, then with the Ks.
        B2TableMgr table = Start("3d 7d 7c 7h 9c 9h Kd Ks");
        Move(table, enTableSite.Me, "3d");
        RequestMe(table);
        var first = table.OnClickCardsTips(enB2Rule.Gourd).GetCards();
        var second = table.OnClickCardsTips(enB2Rule.Gourd).GetCards();
        Assert.Equal("7d 7c 7h 9c 9h", S(first));
        Assert.Equal("7d 7c 7h Kd Ks", S(second));
        Assert.Null(table.OnClickCardsTips(enB2Rule.StraightFlush));
    }

    [Fact]
    public void CardLogCountsPlaysAndKeepsTheLastPlayOverPasses()
    {
        B2TableMgr table = Start("3d 4c 5h");
        CardsStatisticsMgr statistics = table.GetCardsStatisticsMgr();
        Move(table, enTableSite.Me, "3d");
        Move(table, enTableSite.Next, "4d");
        Move(table, enTableSite.Face, "");
        Player me = table.GetPlayer(enTableSite.Me);
        // The log holds three entries, the pass included. Face's pass leaves Next as FrontPlayer
        // and 4d as FrontCards.
        Assert.Equal("4c 5h", S(me.HandCard));
        Assert.Equal(12, table.GetPlayer(enTableSite.Next).GetHandCardCount());
        Assert.Same(table.GetPlayer(enTableSite.Next), table.FrontPlayer);
        Assert.Equal("4d", S(table.FrontCards.GetCards()));
        Assert.Equal(3, statistics.GetLog().Count);

        var left = statistics.GetLeftCards(me.HandCard);
        Assert.Equal("3c 3h 3s", S(left[enCardNum.en3]));
        Assert.Equal("4h 4s", S(left[enCardNum.en4]));
        // S printed "4h 4s", but the list itself starts with the spade, so S orders its output.
        Assert.Equal(enCardColor.Spades, left[enCardNum.en4][0].Color);
        // 52 cards less the two in my hand and the two played (3d, 4d) leaves 48.
        Assert.Equal(48, CountAll(left));

        // A reset replaces the statistics object and clears the last player.
        table.ResetTable();
        Assert.NotSame(statistics, table.GetCardsStatisticsMgr());
        Assert.Null(table.FrontPlayer);
    }

    static int CountAll(Dictionary<enCardNum, List<CardVo>> cards)
    {
        int n = 0;
        foreach (var kv in cards) n += kv.Value.Count;
        return n;
    }
}
