using System.Collections.Generic;
using Xunit;
using static TableHelper;

/// <summary> The B2 rules as CardRule joins them to B2Rule, on a seated table. </summary>
[Collection("table")]
public class CardRuleTests
{
    /// <summary>
    /// A null rule means GetCardSuit forms no hand from the cards. The rows fix the edges: four of
    /// a kind alone and two pairs with a kicker are no hand, A-2-3-4-5 is a straight, and J-Q-K-A-2
    /// is a straight only when suited.
    /// </summary>
    [Theory]
    [InlineData("8h", enB2Rule.Single)]
    [InlineData("3d 3c", enB2Rule.Pair)]
    [InlineData("3d 4c", null)]
    [InlineData("9d 9c 9h", enB2Rule.Three)]
    [InlineData("9d 9c 9h 9s", null)]
    [InlineData("3d 4c 5h 6s 7d", enB2Rule.Straight)]
    [InlineData("Ad 2c 3h 4s 5d", enB2Rule.Straight)]
    [InlineData("Jd Qc Ks As 2s", null)]
    [InlineData("Js Qs Ks As 2s", enB2Rule.Flush)]
    [InlineData("4s 5s 6s 7s 8s", enB2Rule.StraightFlush)]
    [InlineData("7d 7c 7h 9s 9d", enB2Rule.Gourd)]
    [InlineData("7d 7c 7h 7s 9d", enB2Rule.FourWithSingle)]
    [InlineData("7d 7c 9h 9s Kd", null)]
    [InlineData("3d 4c 5h 6s 7d 8c 9h 10s Jd Qc Ks Ah 2s", enB2Rule.StraightWith13)]
    public void HandTypes(string cards, enB2Rule? rule)
    {
        // The rule lookup runs only after a table is seated.
        Start("3d");
        B2CardSuit suit = B2RuleUtil.GetCardSuit(new CardListVo(C(cards)));
        Assert.Equal(rule, suit?.Rule);
    }

    /// <summary>
    /// Pairs compare by rank and then by their highest suit: 3h 3s beats 3d 3c, but 3c 3h does not
    /// beat 3d 3s. A play of another card count never beats. Five-card types rank straight, flush,
    /// gourd, four with a single, straight flush. 2-3-4-5-6 beats 10-J-Q-K-A, and A-2-3-4-5 beats
    /// 2-3-4-5-6.
    /// </summary>
    [Theory]
    [InlineData("3d 3c", "4d 4c", true)]
    [InlineData("3d 3c", "3h 3s", true)]
    [InlineData("3d 3s", "3c 3h", false)]
    [InlineData("3d 3c", "2s", false)]
    [InlineData("3d 3c", "4d 5c 6h 7s 8d", false)]
    [InlineData("3d 4c 5h 6s 7d", "3h 5h 8h 9h Jh", true)]
    [InlineData("3h 5h 8h 9h Jh", "7d 7c 7h 9s 9d", true)]
    [InlineData("7d 7c 7h 9s 9d", "4d 4c 4h 4s 3d", true)]
    [InlineData("4d 4c 4h 4s 3d", "5s 6s 7s 8s 9s", true)]
    [InlineData("5s 6s 7s 8s 9s", "4d 4c 4h 4s 3d", false)]
    [InlineData("10d Jc Qh Ks Ad", "2s 3c 4h 5s 6d", true)]
    [InlineData("2s 3c 4h 5s 6d", "Ad 2c 3h 4s 5d", true)]
    [InlineData("3d 4c 5h 6s 7d", "3s 4s 5s 6h 7c", true)]
    [InlineData("As Ks Qs Js 9s", "2d 6d 5d 4d 3d", true)]
    [InlineData("As Ks Qs Js 9s", "Ad Kd Qd Jd 9d", false)]
    [InlineData("3d 4c 5h 6s 7d", "3c 4d 5s 6h 7c 8c 9h 10s Jd Qc Ks Ah 2s", true)]
    public void FollowMustBeatTheLastPlay(string front, string play, bool valid)
    {
        B2TableMgr table = Start("3d");
        Move(table, enTableSite.Front, front);
        // A flush topped by a 2 beats one topped by an ace. Equal flushes are decided by suit,
        // with spades above diamonds.
        CardRuleResult result = CardRule.IsValidCards(table.GetPlayer(enTableSite.Me), C(play), table.FrontPlayer, table.FrontCards);
        Assert.Equal(valid, result.Valid);
        // A valid play carries an empty ErrorCode, and every refusal here carries the same code.
        Assert.Equal(valid ? "" : "點數沒有大過上家", result.ErrorCode);
    }

    /// <summary>
    /// With "rank3", the first play must hold the 3d and form a hand. With "winer", any hand may
    /// lead. Both rules refuse cards that form no hand.
    /// </summary>
    [Theory]
    [InlineData("rank3", "3d 3c", null)]
    [InlineData("rank3", "3d 4d 5d 6d 8d", null)]
    [InlineData("rank3", "4d 4c", "第一輪出牌必須包含方块3")]
    [InlineData("rank3", "3d 4c", "無法組成任何卡組")]
    [InlineData("winer", "4d 4c", null)]
    [InlineData("winer", "4d 5c", "無法組成任何卡組")]
    public void OpeningPlay(string firstRule, string play, string error)
    {
        B2TableMgr table = Start("3d 4d 5d 6d 8d 3c 4c 5c", null, true, firstRule);
        CardRuleResult result = CardRule.IsValidCards(table.GetPlayer(enTableSite.Me), C(play), table.FrontPlayer, table.FrontCards);
        Assert.Equal(error == null, result.Valid);
        Assert.Equal(error ?? "", result.ErrorCode);
    }

    [Fact]
    public void AfterAllPassOnMyPlayAnyHandLeads()
    {
        B2TableMgr table = Start("3d 4c 5h 6s 7d 9c 9h");
        Player me = table.GetPlayer(enTableSite.Me);
        Move(table, enTableSite.Me, "3d 4c 5h 6s 7d");
        // An empty card string is a pass.
        Move(table, enTableSite.Next, "");
        Move(table, enTableSite.Face, "");
        Move(table, enTableSite.Front, "");
        // After three passes, the lead is back with the last player who played.
        Assert.Same(me, table.FrontPlayer);
        Assert.True(CardRule.IsValidCards(me, C("9c 9h"), table.FrontPlayer, table.FrontCards).Valid);
        // Leading frees the shape, but 9c 2s is still no hand.
        Assert.False(CardRule.IsValidCards(me, C("9c 2s"), table.FrontPlayer, table.FrontCards).Valid);
    }
}
