using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instance members implement IAIUtil by delegating to static helpers, and every static member
/// reads the same shared fields, so separate instances do not keep separate state.
/// </summary>
public class B2AIUtil : IAIUtil
{
    /// <summary>
    /// One straight template built by InitStragiht: cardList holds its five ranks, and compareNum
    /// is the rank FindStraight reports as AIStraight.CompareNum, by which straights are ranked and
    /// beaten.
    /// </summary>
    public class StraightVo
    {
        public enCardNum compareNum;
        public List<enCardNum> cardList = new List<enCardNum>();
    }
    /// <summary>
    /// Only its Num (en2) is read here: GetScore gives singles, pairs, threes and gourds whose
    /// compare card has this rank a special price.
    /// </summary>
    public static CardVo MaxCard = new CardVo(enCardNum.en2, enCardColor.Spades);
    public static CardVo MinCard = new CardVo(enCardNum.en3, enCardColor.Clubs);
    /// <summary>
    /// Replaced by every constructor call and read by all static methods; it stays null until the
    /// first instance is built, so the static methods that query the table need an instance to
    /// exist first.
    /// </summary>
    private static TableMgr m_tableMgr = null;
    /// <summary>
    /// Makes InitStragiht build the static tables on the first constructor call only.
    /// </summary>
    private static bool m_Inited = false;
    /// <summary>
    /// Straight templates keyed by the first rank of each row in InitStragiht; FindStraight prunes
    /// a copy, so this shared table keeps all ten entries.
    /// </summary>
    private static Dictionary<enCardNum, StraightVo> m_straight = new Dictionary<enCardNum, StraightVo>();
    /// <summary>
    /// Maps each rank to the keys of every template containing it; e.g. en5 maps to enA, en2, en5,
    /// en4 and en3, so a hand without a 5 loses all five of those straights at once in
    /// FindStraight.
    /// </summary>
    private static Dictionary<enCardNum, List<enCardNum>> m_card2straight = new Dictionary<enCardNum, List<enCardNum>>();

    /// <summary>
    /// Builds the straight tables if needed, then replaces the shared table manager; constructing
    /// another instance redirects every static call to that instance's table.
    /// </summary>
    public B2AIUtil(TableMgr mgr)
    {
        InitStragiht();
        m_tableMgr = mgr;
    }

    /// <summary>
    /// Goes through the instance GetAllCardSuit, which sorts myCards in place and reads the table
    /// state; true when at least one legal play exists this turn.
    /// </summary>
    public bool HasCardsSuit(Player me, List<CardVo> myCards, Player lastPlayer, CardListVo playCards)
    {
        List<CardListVo> list = GetAllCardSuit(me, myCards, lastPlayer, playCards);
        return list.Count > 0;
    }

    /// <summary>
    /// Returns null when the chosen strategy finds nothing to play. bStrategicGiveUp true selects
    /// the scoring choosers and false the lowest-card choosers, for each of the three turn kinds.
    /// </summary>
    public CardListVo GetBestCardSuit(Player me, List<CardVo> myCards, Player lastPlayer, CardListVo playCards, bool bStrategicGiveUp, bool isNextOnlyOne)
    {
        // No last player means the opening play, where the first-card rule applies unless the
        // state data exempts it.
        if (lastPlayer == null)
        {
            if (bStrategicGiveUp)
            {
                return GetBestCardSuit_FirstHand(me.Site, myCards, isNextOnlyOne);
            }
            else
            {
                return GetBestLowerCardSuit_FirstHand(me.Site, myCards, isNextOnlyOne);
            }
        }
        else if (me == lastPlayer)
        {
            // me is the last player (compared by reference), so the lead is free and no suit has
            // to be beaten.
            if (bStrategicGiveUp)
            {
                return GetBestCardSuit_NewHand(me.Site, myCards, isNextOnlyOne);
            }
            else
            {
                return GetBestLowerCardSuit_NewHand(me.Site, myCards, isNextOnlyOne);
            }
        }
        else
        {
            // Another seat played last, so the result must beat playCards.
            if (bStrategicGiveUp)
            {
                return GetBestCardSuit_FollowHand(me, myCards, lastPlayer, playCards, bStrategicGiveUp, isNextOnlyOne);
            }
            else
            {
                return GetBesLowerCardSuit_FollowHand(me, myCards, lastPlayer, playCards, isNextOnlyOne);
            }
        }
    }

    /// <summary>
    /// Scoring follow: tries each legal candidate, splits the hand that would be left with
    /// GetMinScore, and keeps the candidate whose remainder scores lowest. cardsVessel is the
    /// GetLeftCards result for myCards, grouped by rank, which CardType uses to tell enTop, enBomb
    /// and enNormal suits apart.
    /// </summary>
    public static CardListVo GetBestCardSuit_FollowHand(Player me, List<CardVo> myCards, Player lastPlayer, CardListVo playCards, bool bStrategicGiveUp, bool isNextOnlyOne)
    {
        Dictionary<enCardNum, List<CardVo>> cardsVessel = m_tableMgr.GetCardsStatisticsMgr().GetLeftCards(myCards);
        // The last player's card count is passed as lastPlayerHandCards to every GetMinScore call
        // below, which changes the prices GetScore gives pairs, threes, straights and bombs.
        int lastPlayerHandCardCount = m_tableMgr.GetPlayer(lastPlayer.Site).GetHandCardCount();
        CardListVo ret = null;
        // Candidates come from AIUtil.GetAllCardSuit; an empty list means nothing beats playCards
        // and the method returns null.
        List<CardListVo> allCards = AIUtil.GetAllCardSuit(me, myCards, lastPlayer, playCards);
        if (allCards.Count == 0)
        {
            return null;
        }
        int nexPlayerCount = m_tableMgr.GetNextPlayer(me.Site).GetHandCardCount();
        // With the next seat on one card, the highest single among the candidates is returned as
        // soon as any single exists; only when no single qualifies are the other candidates
        // scored.
        if (nexPlayerCount == 1)
        {
            List<CardListVo> others = new List<CardListVo>();
            CardListVo biggestSingle = null;
            CardVo biggestCard = null;
            foreach (CardListVo cardsSuit in allCards)
            {
                B2CardSuit suit = B2RuleUtil.GetCardSuit(cardsSuit);
                if (suit.Rule == enB2Rule.Single)
                {
                    // Only a strictly greater card replaces the current best, so among equal
                    // compare cards the first candidate is kept.
                    if (biggestCard == null || suit.CompareCard.Compare(biggestCard) == enCardCompare.enGreater)
                    {
                        biggestCard = suit.CompareCard;
                        biggestSingle = cardsSuit;
                    }
                }
                else
                {
                    others.Add(cardsSuit);
                }
            }
            if (biggestSingle != null)
            {
                return biggestSingle;
            }
            allCards = others;
            CardsSuitProject project = null;
            int minScore = 99999999;
            // Each remaining candidate is removed from a copy of the hand and the rest is split
            // into its cheapest partition; a candidate that is itself enTop or enBomb is returned
            // at once when that partition keeps fewer than two enNormal suits.
            foreach (CardListVo cards in allCards)
            {
                // A fresh copy per candidate, so myCards keeps every card for the next candidate.
                List<CardVo> newCardList = new List<CardVo>(myCards);
                CardUtil.RemoveCards(newCardList, cards);
                AIBestSuit score = GetMinScore(newCardList, lastPlayerHandCardCount);
                if (CardType(me.Site, cardsVessel, cards) != enB2CardType.enNormal)
                {
                    List<CardListVo> suits = score.Project.CardSuitList;
                    int count = 0;
                    foreach (CardListVo suit in suits)
                    {
                        // Counting stops at two because only "fewer than two" matters; e.g. a
                        // remainder of [enTop pair, enNormal single] counts 1, so the top or bomb
                        // candidate is played immediately.
                        if (count >= 2)
                        break;                                           
                        if (CardType(me.Site, cardsVessel, suit) == enB2CardType.enNormal)
                        {
                            count++;
                        }
                    }
                    if (count < 2)
                    {
                        return cards;
                    }
                }

                // Strict comparison keeps the earliest candidate among equal remainder scores.
                if (minScore > score.Score)
                {
                    minScore = score.Score;
                    ret = cards;
                    project = score.Project;
                }
            }
            return ret;
        }
        // tempMinScore starts at the 99999999 sentinel, so without the baseline below any
        // candidate whose remainder scores under it can be chosen.
        AIBestSuit tempScore = null;
        int tempMinScore = 99999999;
        CardsSuitProject tempProject = null;
        // When the last player holds more than two cards, the whole hand's own best score becomes
        // the bar: a candidate is kept only if its remainder scores lower than keeping everything,
        // otherwise ret stays null. Called from GetBestCardSuit the flag is always true on this
        // path, so only the card count decides.
        if (bStrategicGiveUp && lastPlayerHandCardCount > 2)
        {
            tempScore = GetMinScore(myCards, lastPlayerHandCardCount);
            tempMinScore = tempScore.Score;
            tempProject = tempScore.Project;
        }
        foreach (CardListVo cards in allCards)
        {
            List<CardVo> newCardList = new List<CardVo>(myCards);
            CardUtil.RemoveCards(newCardList, cards);
            AIBestSuit score = GetMinScore(newCardList, lastPlayerHandCardCount);
            // Same shortcut as above: a top or bomb candidate is returned before any score
            // comparison when the best split of what remains holds fewer than two enNormal suits.
            if (CardType(me.Site, cardsVessel, cards) != enB2CardType.enNormal)
            {
                List<CardListVo> suits = score.Project.CardSuitList;
                int count = 0;
                foreach (CardListVo suit in suits)
                {
                    if (count >= 2)
                        break;                   
                    if (CardType(me.Site, cardsVessel, suit) == enB2CardType.enNormal)
                    {
                        count++;
                    }
                }
                if (count < 2)
                {
                    return cards;
                }
            }
         

            // Lower totals win and ties keep the earlier candidate; tempProject follows the
            // winner.
            if (tempMinScore > score.Score)
            {
                tempMinScore = score.Score;
                ret = cards;
                tempProject = score.Project;
            }
        }

        return ret;
    }

    /// <summary>
    /// Scoring opening play: with the first-play flag set and IsRestrictRank3() false it is chosen
    /// as a free lead. Otherwise the hand is split into its cheapest partition and the suit holding
    /// B2RuleUtil.FirstCard is returned, or null when the hand lacks that card.
    /// </summary>
    private static CardListVo GetBestCardSuit_FirstHand(enTableSite me, List<CardVo> myCards, bool isNextOnlyOne)
    {
        CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        StateDataVo svo = proxy.stateData;
        // A null stateData skips the exemption, so the first-card rule applies.
        if (svo != null)
        {
            if (svo.isFirst && !svo.IsRestrictRank3())
            {
                CardListVo cardsSuit = GetBestCardSuit_NewHand(me, myCards, isNextOnlyOne);
                return cardsSuit;
            }
        }

        // The next seat's card count is passed as the lastPlayerHandCards argument when scoring.
        int nextPlayerCount = m_tableMgr.GetNextPlayer(me).GetHandCardCount();
        CardVo compareCard = B2RuleUtil.FirstCard;
        AIBestSuit score = GetMinScore(myCards, nextPlayerCount);
        List<CardListVo> cardSuits = score.Project.CardSuitList;
        // Cards are matched to FirstCard by Num and Color, and the first suit of the partition
        // that holds it is returned.
        foreach (CardListVo suit in cardSuits)
        {
            List<CardVo> cards = suit.GetCards();
            foreach (CardVo card in cards)
            {
                if ((card.Num == compareCard.Num) && (card.Color == compareCard.Color))
                {
                    return suit;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Scoring lead. It first searches the partitions, in GetSuitProject order, for one with fewer
    /// than two enNormal suits and leads from it, enTop suits first. Failing that, it leads from
    /// the cheapest partition with enNormal suits first, or, with the next seat on one card,
    /// non-singles before singles.
    /// </summary>
    private static CardListVo GetBestCardSuit_NewHand(enTableSite mySite, List<CardVo> myCards, bool isNextOnlyOne)
    {
        // An empty hand has nothing to lead; GetSuitProject would still produce an empty singles
        // partition for it.
        if (myCards.Count == 0)
        {
            return null;
        }
        // Remaining cards by rank, shared by every CardType call in the comparers below.
        Dictionary<enCardNum, List<CardVo>> cardsVessel = m_tableMgr.GetCardsStatisticsMgr().GetLeftCards(myCards);
        AllCardsSuitProject allSuitProject = GetSuitProject(myCards, new HashSet<enB2Rule>());
        foreach (CardsSuitProject suitProject in allSuitProject.m_project)
        {
            //找到最优组合
            int topCount = 0;
            // A partition qualifies with zero or one enNormal suit; e.g. [enTop single, enNormal
            // pair, enBomb four] counts 1 and qualifies.
            List<CardListVo> suits = suitProject.CardSuitList;
            foreach (CardListVo suit in suits)
            {
                if (topCount >= 2)
                    break;
                if (CardType(mySite, cardsVessel, suit) == enB2CardType.enNormal)
                {
                    topCount++;
                }
            }
            if (topCount < 2)
            {
                // Sorts the partition's own list in place: enTop first, then enBomb, then
                // enNormal, with CardRule.SortOrder of the compare card inside a type; the first
                // element is led.
                suits.Sort(delegate (CardListVo lhm, CardListVo rhm) {
                    enB2CardType ltype = CardType(mySite, cardsVessel, lhm);
                    enB2CardType rtype = CardType(mySite, cardsVessel, rhm);
                    if (ltype == rtype)
                    {
                        B2CardSuit lsuit = B2RuleUtil.GetCardSuit(lhm);
                        B2CardSuit rsuit = B2RuleUtil.GetCardSuit(rhm);
                        return CardRule.SortOrder(lsuit.CompareCard, rsuit.CompareCard);
                    }
                    else
                    {
                        if (ltype == enB2CardType.enTop)
                        {
                            return -1;
                        }
                        else if (ltype == enB2CardType.enNormal)
                        {
                            return 1;
                        }
                        else
                        {
                            if (rtype == enB2CardType.enTop)
                            {
                                return 1;
                            }
                            else
                            {
                                return -1;
                            }
                        }
                    }
                });
                return suits[0];
            }           
        }

        // A fixed 13 is passed as lastPlayerHandCards, so pairs cost 9000 - v, threes 8000 - v,
        // straights 20000 - v, fours -400, straight flushes -600, and a single 2 scores -2.
        int nextHandCardCount = 13;
        AIBestSuit score = GetMinScore(myCards, nextHandCardCount);
        List<CardListVo> cardSuits = score.Project.CardSuitList;
        // A partition of one suit means the whole hand goes out in this play.
        if (cardSuits.Count == 1)
        {
            return cardSuits[0];
        }
        int nextPlayerCount = m_tableMgr.GetNextPlayer(mySite).GetHandCardCount();
        // With the next seat on one card, non-single suits are preferred; singles are led only
        // when the partition has nothing else.
        if (nextPlayerCount == 1)
        {
            List<CardListVo> others = new List<CardListVo>();
            List<CardListVo> singles = new List<CardListVo>();
            foreach (CardListVo cardsSuit in cardSuits)
            {
                B2CardSuit suit = B2RuleUtil.GetCardSuit(cardsSuit);
                if (suit.Rule == enB2Rule.Single)
                {
                    singles.Add(cardsSuit);
                }
                else
                {
                    others.Add(cardsSuit);
                }
            }
            if (others.Count > 0)
            {
                // Orders enNormal first, then enTop, then enBomb, with SortOrder of the compare
                // card breaking ties inside a type.
                others.Sort(delegate (CardListVo lhm, CardListVo rhm) {
                    enB2CardType ltype = CardType(mySite, cardsVessel, lhm);
                    enB2CardType rtype = CardType(mySite, cardsVessel, rhm);
                    if (ltype == rtype)
                    {
                        B2CardSuit lsuit = B2RuleUtil.GetCardSuit(lhm);
                        B2CardSuit rsuit = B2RuleUtil.GetCardSuit(rhm);
                        return CardRule.SortOrder(lsuit.CompareCard, rsuit.CompareCard);
                    }
                    else
                    {
                        if (ltype == enB2CardType.enNormal)
                        {
                            return -1;
                        }
                        else if (ltype == enB2CardType.enBomb)
                        {
                            return 1;
                        }
                        else
                        {
                            if (rtype == enB2CardType.enNormal)
                            {
                                return 1;
                            }
                            else
                            {
                                return -1;
                            }
                        }
                    }
                });
                return others[0];
            }
            else
            {
                // Only singles remain: they are ordered by SortInvertedOrder of the compare card,
                // the reverse of the SortOrder used elsewhere, and the first is led.
                singles.Sort(delegate (CardListVo lhm, CardListVo rhm) {
                    B2CardSuit lsuit = B2RuleUtil.GetCardSuit(lhm);
                    B2CardSuit rsuit = B2RuleUtil.GetCardSuit(rhm);
                    return CardRule.SortInvertedOrder(lsuit.CompareCard, rsuit.CompareCard);
                });
                return singles[0];
            }

        }
        // General case: the cheapest partition's suits are ordered enNormal, enTop, enBomb, each
        // type by SortOrder of its compare card, and the first is led; the sort changes the
        // partition's list in place.
        cardSuits.Sort(delegate (CardListVo lhm, CardListVo rhm) {
            enB2CardType ltype = CardType(mySite, cardsVessel, lhm);
            enB2CardType rtype = CardType(mySite, cardsVessel, rhm);
            if (ltype == rtype)
            {
                B2CardSuit lsuit = B2RuleUtil.GetCardSuit(lhm);
                B2CardSuit rsuit = B2RuleUtil.GetCardSuit(rhm);
                return CardRule.SortOrder(lsuit.CompareCard, rsuit.CompareCard);
            }
            else
            {
                if (ltype == enB2CardType.enNormal)
                {
                    return -1;
                }
                else if (ltype == enB2CardType.enBomb)
                {
                    return 1;
                }
                else
                {
                    if (rtype == enB2CardType.enNormal)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
        });
        return cardSuits[0];
    }

    /// <summary>
    /// Lowest-card opening play: same exemption as the scoring version, which then uses the scoring
    /// lead GetBestCardSuit_NewHand; otherwise B2RuleUtil.FirstCard alone as a single, or null if
    /// myCards lacks it.
    /// </summary>
    private static CardListVo GetBestLowerCardSuit_FirstHand(enTableSite me, List<CardVo> myCards, bool isNextOnlyOne)
    {
        CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        StateDataVo svo = proxy.stateData;
        if (svo != null)
        {
            if (svo.isFirst && !svo.IsRestrictRank3())
            {
                CardListVo cardsSuit = GetBestCardSuit_NewHand(me, myCards, isNextOnlyOne);
                return cardsSuit;
            }
        }

        CardVo compareCard = B2RuleUtil.FirstCard;
        foreach (CardVo card in myCards)
        {
            if ((card.Num == compareCard.Num) && (card.Color == compareCard.Color))
            {
                CardListVo ret = new CardListVo(new List<CardVo>(){ card });
                return ret;
            }
        }
        return null;
    }
    /// <summary>
    /// Leads exactly one card: sorts myCards in place using the integer value of
    /// CardRule.CompareCard as the comparison, then takes the last card when the next seat holds
    /// one card and the first otherwise. The caller's list order changes as a side effect.
    /// </summary>
    private static CardListVo GetBestLowerCardSuit_NewHand(enTableSite mySite, List<CardVo> myCards, bool isNextOnlyOne)
    {
        if (myCards.Count == 0)
        {
            return null;
        }
        myCards.Sort(delegate (CardVo lCard, CardVo rCard) {
            return (int)CardRule.CompareCard(lCard, rCard);
        });
        int nextPlayerCount = m_tableMgr.GetNextPlayer(mySite).GetHandCardCount();
        List<CardVo> cards = new List<CardVo>();
        if (nextPlayerCount == 1)
        {
            cards.Add(myCards[myCards.Count - 1]);
        }
        else
        {
            cards.Add(myCards[0]);
        }
        CardListVo ret = new CardListVo(cards);
        return ret;
    }
    /// <summary>
    /// Lowest-card follow: candidates are ordered by enB2Rule value, then compare card, then
    /// GetCompareValue, and the first is played; with the next seat on one card the highest single
    /// is played instead, falling back to the first non-single.
    /// </summary>
    public static CardListVo GetBesLowerCardSuit_FollowHand(Player me, List<CardVo> myCards, Player lastPlayer, CardListVo playCards, bool isNextOnlyOne)
    {
        Dictionary<enCardNum, List<CardVo>> cardsVessel = m_tableMgr.GetCardsStatisticsMgr().GetLeftCards(myCards);
        List<CardListVo> allCards = AIUtil.GetAllCardSuit(me, myCards, lastPlayer, playCards);
        if (allCards.Count == 0)
        {
            return null;
        }
        // The comparer uses the integer values of enB2Rule and enCardCompare, so a candidate of a
        // lower rule value sorts ahead whatever its cards.
        allCards.Sort(delegate (CardListVo lhm, CardListVo rhm) {
            B2CardSuit lsuit = B2RuleUtil.GetCardSuit(lhm);
            B2CardSuit rsuit = B2RuleUtil.GetCardSuit(rhm);
            int ret = (int)lsuit.Rule - (int)rsuit.Rule;
            if (ret == 0)
            {
                ret = (int)lsuit.CompareCard.Compare(rsuit.CompareCard);
                if (ret == 0)
                {
                    return lhm.GetCompareValue() - rhm.GetCompareValue();
                }
                return ret;
            }
            return ret;
        });
        int nextHandCardCount = m_tableMgr.GetNextPlayer(me.Site).GetHandCardCount();
        // Read after sorting, so others keeps the candidates' rule order.
        if (nextHandCardCount == 1)
        {
            List<CardListVo> others = new List<CardListVo>();
            CardListVo others1 = null;
            CardVo biggestCard = null;
            foreach (CardListVo card in allCards)
            {
                B2CardSuit suit = B2RuleUtil.GetCardSuit(card);
                if (suit.Rule == enB2Rule.Single)
                {
                    if (biggestCard == null || suit.CompareCard.Compare(biggestCard) == enCardCompare.enGreater)
                    {
                        biggestCard = suit.CompareCard;
                        others1 = card;
                    }

                }
                else
                {
                    others.Add(card);
                }

            }
            if (others1 != null)
            {
                return others1;
            }
            // others keeps the sorted order, so others[0] is the first non-single in rule order.
            return others.Count > 0 ? others[0] : null;
        }
        return allCards[0];
    }

    /// <summary>
    /// Lists every legal follow ordered by how the hand left behind scores. Each candidate's key is
    /// GetMinScore of the hand without it; a top or bomb candidate whose remainder has fewer than
    /// two enNormal suits gets -1000 instead.
    /// </summary>
    public static List<CardListVo> GetAllTipsCardSuit_FollowHand(Player me, List<CardVo> myCards, Player lastPlayer, CardListVo playCards, bool bStrategicGiveUp)
    {
        Dictionary<enCardNum, List<CardVo>> cardsVessel = m_tableMgr.GetCardsStatisticsMgr().GetLeftCards(myCards);
        int lastPlayerHandCardCount = m_tableMgr.GetPlayer(lastPlayer.Site).GetHandCardCount();
        List<CardListVo> allCards = AIUtil.GetAllCardSuit(me, myCards, lastPlayer, playCards);
        // An empty list, not null, when nothing beats playCards.
        if (allCards.Count == 0)
        {
            return new List<CardListVo>();
        }
        int nexPlayerCount = m_tableMgr.GetNextPlayer(me.Site).GetHandCardCount();
        // With the next seat on one card the singles are cut down to the highest one, which is
        // appended after the non-singles before scoring.
        if (nexPlayerCount == 1)
        {
            List<CardListVo> others = new List<CardListVo>();
            CardListVo others1 = null;
            CardVo biggestCard = null;
            foreach (CardListVo card in allCards)
            {
                B2CardSuit suit = B2RuleUtil.GetCardSuit(card);
                if (suit.Rule == enB2Rule.Single)
                {
                    if (biggestCard == null || suit.CompareCard.Compare(biggestCard) == enCardCompare.enGreater)
                    {
                        biggestCard = suit.CompareCard;
                        others1 = card;
                    }

                }
                else
                {
                    others.Add(card);
                }

            }
            if (others1 != null)
            {
                others.Add(others1);
            }
            allCards = others;
            // Scores are keyed by candidate object and read back by the comparer below.
            Dictionary<CardListVo, int> scoreDict = new Dictionary<CardListVo, int>();
            foreach (CardListVo cards in allCards)
            {
                List<CardVo> newCardList = new List<CardVo>(myCards);
                CardUtil.RemoveCards(newCardList, cards);
                AIBestSuit score = GetMinScore(newCardList, lastPlayerHandCardCount);
                scoreDict.Add(cards, score.Score);
                if (CardType(me.Site, cardsVessel, cards) != enB2CardType.enNormal)
                {
                    List<CardListVo> suits = score.Project.CardSuitList;
                    int count = 0;
                    foreach (CardListVo suit in suits)
                    {
                        if (count >= 2)
                            break;                        
                        if (CardType(me.Site, cardsVessel, suit) == enB2CardType.enNormal)
                        {
                            count++;
                        }
                    }
                    if (count < 2)
                    {
                        // -1000 replaces the remainder score, so the candidate sorts ahead of
                        // every candidate whose remainder scores above -1000.
                        scoreDict[cards] = -1000;
                    }
                }
            }
            // Ascending order, so the first entry has the lowest key.
            allCards.Sort(delegate (CardListVo lhm, CardListVo rhm){
                return scoreDict[lhm] - scoreDict[rhm];
            });
            return allCards;
        }
        Dictionary<CardListVo, int> dicScore = new Dictionary<CardListVo, int>();
        foreach (CardListVo cards in allCards)
        {
            List<CardVo> newCardList = new List<CardVo>(myCards);
            CardUtil.RemoveCards(newCardList, cards);
            AIBestSuit score = GetMinScore(newCardList, lastPlayerHandCardCount);
            dicScore.Add(cards, score.Score);
            if (CardType(me.Site, cardsVessel, cards) != enB2CardType.enNormal)
            {
                List<CardListVo> suits = score.Project.CardSuitList;
                int count = 0;
                foreach (CardListVo suit in suits)
                {
                    if (count >= 2)
                        break;                    
                    if (CardType(me.Site, cardsVessel, suit) == enB2CardType.enNormal)
                    {
                        count++;
                    }
                }
                if (count < 2)
                {
                    dicScore[cards] = -1000;
                }
            }
        }
        allCards.Sort(delegate (CardListVo lhm, CardListVo rhm) {
            return dicScore[lhm] - dicScore[rhm];
        });
        return allCards;
    }

    //主动出牌计算最优和最差的牌通过牌的张数
    private static List<CardListVo> GetAllTipsCardSuitByScore_NewHand(enTableSite mySite, List<CardVo> myCards)
    {
        // Lead version of the ordered list: follows GetBestCardSuit_NewHand branch for branch but
        // returns the whole ordered list rather than its first element; an empty hand gives an
        // empty list.
        if (myCards.Count == 0)
        {
            return new List<CardListVo>();
        }
        Dictionary<enCardNum, List<CardVo>> cardsVessel = m_tableMgr.GetCardsStatisticsMgr().GetLeftCards(myCards);
        AllCardsSuitProject allSuitProject = GetSuitProject(myCards, new HashSet<enB2Rule>());
        foreach (CardsSuitProject suitProject in allSuitProject.m_project)
        {
            //找到最优组合
            int topCount = 0;
            // As in GetBestCardSuit_NewHand, the first partition with fewer than two enNormal
            // suits is returned whole, sorted enTop, enBomb, enNormal.
            List<CardListVo> suits = suitProject.CardSuitList;
            foreach (CardListVo suit in suits)
            {
                if (topCount >= 2)
                    break;               
                if (CardType(mySite, cardsVessel, suit) == enB2CardType.enNormal)
                {
                    topCount++;
                }
            }
            if (topCount < 2)
            {
                suits.Sort(delegate (CardListVo lhm, CardListVo rhm) {
                    enB2CardType ltype = CardType(mySite, cardsVessel, lhm);
                    enB2CardType rtype = CardType(mySite, cardsVessel, rhm);
                    if (ltype == rtype)
                    {
                        B2CardSuit lsuit = B2RuleUtil.GetCardSuit(lhm);
                        B2CardSuit rsuit = B2RuleUtil.GetCardSuit(rhm);
                        return CardRule.SortOrder(lsuit.CompareCard, rsuit.CompareCard);
                    }
                    else
                    {
                        if (ltype == enB2CardType.enTop)
                        {
                            return -1;
                        }
                        else if (ltype == enB2CardType.enNormal)
                        {
                            return 1;
                        }
                        else
                        {
                            if (rtype == enB2CardType.enTop)
                            {
                                return 1;
                            }
                            else
                            {
                                return -1;
                            }
                        }
                    }
                });
                return suits;
            }
        }

        // Fixed count of 13, giving the same prices as in GetBestCardSuit_NewHand.
        int nextHandCardCount = 13;
        AIBestSuit score = GetMinScore(myCards, nextHandCardCount);
        List<CardListVo> cardSuits = score.Project.CardSuitList;
        if (cardSuits.Count == 1)
        {
            return cardSuits;
        }
        int nextPlayerCount = m_tableMgr.GetNextPlayer(mySite).GetHandCardCount();
        // With the next seat on one card, non-singles come first (enNormal, enTop, enBomb) and the
        // singles follow in SortInvertedOrder; both groups are returned together in one list.
        if (nextPlayerCount == 1)
        {
            List<CardListVo> others = new List<CardListVo>();
            List<CardListVo> singles = new List<CardListVo>();
            foreach (CardListVo cardsSuit in cardSuits)
            {
                B2CardSuit suit = B2RuleUtil.GetCardSuit(cardsSuit);
                if (suit.Rule == enB2Rule.Single)
                {
                    singles.Add(cardsSuit);
                }
                else
                {
                    others.Add(cardsSuit);
                }
            }
            if (others.Count > 0)
            {
                others.Sort(delegate (CardListVo lhm, CardListVo rhm) {
                    enB2CardType ltype = CardType(mySite, cardsVessel, lhm);
                    enB2CardType rtype = CardType(mySite, cardsVessel, rhm);
                    if (ltype == rtype)
                    {
                        B2CardSuit lsuit = B2RuleUtil.GetCardSuit(lhm);
                        B2CardSuit rsuit = B2RuleUtil.GetCardSuit(rhm);
                        return CardRule.SortOrder(lsuit.CompareCard, rsuit.CompareCard);
                    }
                    else
                    {
                        if (ltype == enB2CardType.enNormal)
                        {
                            return -1;
                        }
                        else if (ltype == enB2CardType.enBomb)
                        {
                            return 1;
                        }
                        else
                        {
                            if (rtype == enB2CardType.enNormal)
                            {
                                return 1;
                            }
                            else
                            {
                                return -1;
                            }
                        }
                    }
                });
            }
            singles.Sort(delegate (CardListVo lhm, CardListVo rhm) {
                B2CardSuit lsuit = B2RuleUtil.GetCardSuit(lhm);
                B2CardSuit rsuit = B2RuleUtil.GetCardSuit(rhm);
                return CardRule.SortInvertedOrder(lsuit.CompareCard, rsuit.CompareCard);
            });
            foreach (CardListVo cards in singles)
            {
                others.Add(cards);
            }
            return others;
        }
        // Otherwise the cheapest partition is returned, sorted in place enNormal, enTop, enBomb by
        // the same comparer.
        cardSuits.Sort(delegate (CardListVo lhm, CardListVo rhm) {
            enB2CardType ltype = CardType(mySite, cardsVessel, lhm);
            enB2CardType rtype = CardType(mySite, cardsVessel, rhm);
            if (ltype == rtype)
            {
                B2CardSuit lsuit = B2RuleUtil.GetCardSuit(lhm);
                B2CardSuit rsuit = B2RuleUtil.GetCardSuit(rhm);
                return CardRule.SortOrder(lsuit.CompareCard, rsuit.CompareCard);
            }
            else
            {
                if (ltype == enB2CardType.enNormal)
                {
                    return -1;
                }
                if (ltype == enB2CardType.enBomb)
                {
                    return 1;
                }
                else
                {
                    if (rtype == enB2CardType.enNormal)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
        });
        return cardSuits;
    }

    /// <summary>
    /// Legal plays for the current turn; myCards is sorted in place by CardRule.SortOrder first.
    /// The first-play flag is checked before lastPlayer, so during the first play the opening
    /// enumeration is used whoever played last.
    /// </summary>
    public List<CardListVo> GetAllCardSuit(Player me, List<CardVo> myCards, Player lastPlayer, CardListVo playCards)
    {
        myCards.Sort(CardRule.SortOrder);
        CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        if (proxy != null)
        {
            if (proxy.stateData.isFirst)
            {
                return GetAllCardSuit_FirstHand(myCards);
            }
        }
        Debug.Log("---lastPlayer:" + (lastPlayer == null));
        if (lastPlayer == null)
        {
            return GetAllCardSuit_NewHand(myCards);
        }
        // A last player for which MgrHelper.Table.IsMine is true is handled like no last player: a
        // free lead.
        if (MgrHelper.Table.IsMine(lastPlayer))
        {
            return GetAllCardSuit_NewHand(myCards);
        }
        return GetAllCardSuit_FollowHand(myCards, playCards);
    }
    /// <summary>
    /// 取所有的牌并通过分值排序
    /// </summary>
    public static List<CardListVo> GetAllTipsCardSuitByScore(Player me, List<CardVo> myCards, Player lastPlayer, CardListVo playCards)
    {
        // Score-ordered list for this turn: the opening list with no last player, the lead list
        // when me is the last player, otherwise the follow list with the strategy flag off;
        // myCards is sorted in place first.
        myCards.Sort(CardRule.SortOrder);
        if (lastPlayer == null)
        {
            return GetAllCardSuitByScore_FirstHand(myCards);
        }
        else if (me == lastPlayer)
        {
            return GetAllTipsCardSuitByScore_NewHand(me.Site, myCards);
        }
        return GetAllTipsCardSuit_FollowHand(me, myCards, lastPlayer, playCards, false);
    }
    /// <summary>
    /// 取所有的牌并通过牌排序
    /// </summary>
    public static List<CardListVo> GetAllTipsCardSuitByCard(Player me, List<CardVo> myCards, Player lastPlayer, CardListVo playCards)
    {
        // Same candidates as AIUtil.GetAllCardSuit, ordered by enB2Rule value, then by the integer
        // Compare result of the compare cards, then by GetCompareValue.
        List<CardListVo> suits = AIUtil.GetAllCardSuit(me, myCards, lastPlayer, playCards);
        suits.Sort(delegate (CardListVo lhm, CardListVo rhm) {
            B2CardSuit lsuit = B2RuleUtil.GetCardSuit(lhm);
            B2CardSuit rsuit = B2RuleUtil.GetCardSuit(rhm);
            int ret = (int)lsuit.Rule - (int)rsuit.Rule;
            if (ret == 0)
            {
                ret = (int)lsuit.CompareCard.Compare(rsuit.CompareCard);
                if (ret == 0)
                {
                    return lhm.GetCompareValue() - rhm.GetCompareValue();
                }
                return ret;
            }
            return ret;
        });
        return suits;
    }

    /// <summary>
    /// Plays of one requested rule for this turn. onlyRule true keeps five-card rules to exactly
    /// that rule, false also appends the five-card rules ranked above it. Returns null, not an
    /// empty list, when the last play cannot be parsed or cannot be answered with this rule.
    /// </summary>
    public static List<CardListVo> GetAllTipsCardSuit(enB2Rule rule, Player me, List<CardVo> myCards, Player lastPlayer, CardListVo playCards, bool onlyRule)
    {
        myCards.Sort(CardRule.SortOrder);
        if (lastPlayer == null)
        {
            // Opening play: all suits of the rule are built, then kept only if they hold
            // B2RuleUtil.FirstCard, unless the state data exempts the first play.
            CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
            StateDataVo svo = proxy.stateData;
            List<CardListVo> suit = GetAllCardSuit(myCards, rule, null, onlyRule);
            if (svo != null)
            {
                if (svo.isFirst && !svo.IsRestrictRank3())
                {
                    return suit;
                }
            }

            List<CardListVo> firstHandSuit = new List<CardListVo>();
            foreach (CardListVo cards in suit)
            {
                if (CardUtil.HasCard(cards, B2RuleUtil.FirstCard))
                {
                    firstHandSuit.Add(cards);
                }
            }
            return firstHandSuit;
        }
        else if (me == lastPlayer)
        {
            return GetAllCardSuit(myCards, rule, null, onlyRule);
        }
        else
        {
            B2CardSuit lastSuit = B2RuleUtil.GetCardSuit(playCards);
            if (lastSuit == null)
            {
                return null;
            }
            if (lastSuit.Rule == rule)
            {
                return GetAllCardSuit(myCards, rule, lastSuit, onlyRule);
            }
            else
            {
                // A different rule is accepted only after a five-card play, because the five-card
                // generators compare across rules by enB2Rule value; lastSuit then sets the bar.
                if (playCards.GetCards().Count == 5)
                {
                    return GetAllCardSuit(myCards, rule, lastSuit, onlyRule);
                }
                else
                {
                    // Plays shorter than five cards can only be answered with the same rule.
                    return null;
                }
            }
        }
    }

    /// <summary>
    /// Opening enumeration: the free-lead list when the state data exempts the first play,
    /// otherwise every suit from the rules below that contains B2RuleUtil.FirstCard, matched by Num
    /// and Color.
    /// </summary>
    private static List<CardListVo> GetAllCardSuit_FirstHand(List<CardVo> myCards)
    {
        CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        StateDataVo svo = proxy.stateData;
        List<CardListVo> allCards = GetAllCardSuit_NewHand(myCards);
        if (svo != null)
        {
            if (svo.isFirst && !svo.IsRestrictRank3())
            {
                return allCards;
            }
        }

        List<CardListVo> ret = new List<CardListVo>();
        CardVo compareCard = B2RuleUtil.FirstCard;
        // Three and Flush are not listed, but Straight, Gourd and FourWithSingle run with onlyRule
        // false and append their higher five-card rules, so flushes arrive through Straight and
        // one five-card suit holding the first card can be added more than once.
        enB2Rule[] rules = { enB2Rule.Single, enB2Rule.Pair, enB2Rule.Straight, enB2Rule.Gourd, enB2Rule.FourWithSingle, enB2Rule.StraightFlush };
        for (int index = 0; index < rules.Length; index++)
        {
            List<CardListVo> tmpCards = GetAllCardSuit(myCards, rules[index], null);
            foreach (CardListVo cards in tmpCards)
            {
                List<CardVo> cardList = cards.GetCards();
                foreach (CardVo card in cardList)
                {
                    if ((card.Num == compareCard.Num) && (card.Color == compareCard.Color))
                    {
                        ret.Add(cards);
                        // Once a suit has been added, the scan of its cards stops, so each
                        // generated suit is added at most once.
                        break;
                    }
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Opening list by score: every partition of the hand is priced with a fixed 13, partitions are
    /// sorted cheapest first, and from each the suit holding B2RuleUtil.FirstCard is taken. The
    /// same cards can appear once per partition that groups them the same way.
    /// </summary>
    private static List<CardListVo> GetAllCardSuitByScore_FirstHand(List<CardVo> myCards)
    {
        CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        StateDataVo svo = proxy.stateData;
        // The exempt branch uses enTableSite.Me as the seat for CardType.
        List<CardListVo> allCards = GetAllTipsCardSuitByScore_NewHand(enTableSite.Me, myCards);
        if (svo != null)
        {
            if (svo.isFirst && !svo.IsRestrictRank3())
            {
                return allCards;
            }
        }

        List<CardListVo> ret = new List<CardListVo>();
        CardVo compareCard = B2RuleUtil.FirstCard;
        AllCardsSuitProject allSuitProject = GetSuitProject(myCards, new HashSet<enB2Rule>());
        Dictionary<CardsSuitProject, int> scoreDict = new Dictionary<CardsSuitProject, int>();
        foreach (CardsSuitProject suitProject in allSuitProject.m_project)
        {                   
            int score = GetScore(suitProject, 13);
            scoreDict.Add(suitProject, score);        
        }
        // Sorts the partition list of allSuitProject in place, ascending by score through the
        // subtraction comparer.
        allSuitProject.m_project.Sort(delegate (CardsSuitProject lhm, CardsSuitProject rhm) {
            return scoreDict[lhm] - scoreDict[rhm];
        });
        List<CardListVo> cardSuitList = new List<CardListVo>();
        foreach (CardsSuitProject projct in allSuitProject.m_project)
        {
            bool find = false;
            // After the suit with the first card is taken, find skips the rest of that partition.
            foreach (CardListVo cards in projct.CardSuitList)
            {
                if (find)
                {
                    break;
                }
                List<CardVo> cardList = cards.GetCards();
                foreach (CardVo card in cardList)
                {
                    if ((card.Num == compareCard.Num) && (card.Color == compareCard.Color))
                    {
                        find = true;
                        cardSuitList.Add(cards);
                    }
                }
            }
        }
        return cardSuitList;
    }
    /// <summary>
    /// Dispatches to one rule's generator after sorting myCards in place. A null suitCompareCard
    /// lists every suit of the rule, otherwise only suits that beat it; Three and Pair ignore
    /// onlyRule, and a rule outside the switch returns null.
    /// </summary>
    public static List<CardListVo> GetAllCardSuit(List<CardVo> myCards, enB2Rule rule, B2CardSuit suitCompareCard, bool onlyRule = false)
    {
        myCards.Sort(CardRule.SortOrder);
        switch (rule)
        {
            case enB2Rule.Single:
                return GetAllCardSuit_Single(myCards, suitCompareCard);
            case enB2Rule.Pair:
                return GetAllCardSuit_Pair(myCards, suitCompareCard);
            case enB2Rule.Three:
                return GetAllCardSuit_Three(myCards, suitCompareCard);
            case enB2Rule.Straight:
                return GetAllCardSuit_Straight(myCards, suitCompareCard, onlyRule);
            case enB2Rule.Flush:
                return GetAllCardSuit_Flush(myCards, suitCompareCard, onlyRule);
            case enB2Rule.Gourd:
                return GetAllCardSuit_Gourd(myCards, suitCompareCard, onlyRule);
            case enB2Rule.FourWithSingle:
                return GetAllCardSuit_FourWithSingle(myCards, suitCompareCard, onlyRule);
            case enB2Rule.StraightFlush:
                return GetAllCardSuit_StraightFlush(myCards, suitCompareCard);
            default:
                return null;
        }
    }
    /// <summary>
    /// Free-lead enumeration: singles, pairs, gourds, straights and straight flushes in that order.
    /// Threes are not listed, and because Gourd and Straight run with onlyRule false they also
    /// bring in flushes, fours with a single and extra copies of straight flushes.
    /// </summary>
    private static List<CardListVo> GetAllCardSuit_NewHand(List<CardVo> myCards)
    {
        List<CardListVo> allCards = GetAllCardSuit_Single(myCards, null);
        List<CardListVo> tmpCards = GetAllCardSuit_Pair(myCards, null);
        CardUtil.AddCardListVo(allCards, tmpCards);
        tmpCards = GetAllCardSuit_Gourd(myCards, null, false);
        CardUtil.AddCardListVo(allCards, tmpCards);
        tmpCards = GetAllCardSuit_Straight(myCards, null, false);
        CardUtil.AddCardListVo(allCards, tmpCards);
        tmpCards = GetAllCardSuit_StraightFlush(myCards, null);
        CardUtil.AddCardListVo(allCards, tmpCards);
        return allCards;
    }
    /// <summary>
    /// Follow enumeration: parses lastCards and asks the generator of the same rule for suits that
    /// beat it; the five-card generators use their default onlyRule false, so they also offer the
    /// stronger five-card rules.
    /// </summary>
    public static List<CardListVo> GetAllCardSuit_FollowHand(List<CardVo> myCards, CardListVo lastCards)
    {
        List<CardListVo> allCards = new List<CardListVo>();
        B2CardSuit lastSuit = B2RuleUtil.GetCardSuit(lastCards);
        // An unparsable last play gives an empty list and a log line.
        if (lastSuit == null)
        {
            Debug.Log("對方牌型錯誤");
            return allCards;
        }
        switch (lastSuit.Rule)
        {
            case enB2Rule.Single:
                allCards = GetAllCardSuit_Single(myCards, lastSuit);
                break;
            case enB2Rule.Pair:
                allCards = GetAllCardSuit_Pair(myCards, lastSuit);
                break;
            case enB2Rule.Three:
                allCards = GetAllCardSuit_Three(myCards, lastSuit);
                break;
            case enB2Rule.Straight:
                allCards = GetAllCardSuit_Straight(myCards, lastSuit);
                break;
            case enB2Rule.Flush:
                allCards = GetAllCardSuit_Flush(myCards, lastSuit);
                break;
            case enB2Rule.Gourd:
                allCards = GetAllCardSuit_Gourd(myCards, lastSuit);
                break;
            case enB2Rule.FourWithSingle:
                allCards = GetAllCardSuit_FourWithSingle(myCards, lastSuit);
                break;
            case enB2Rule.StraightFlush:
                allCards = GetAllCardSuit_StraightFlush(myCards, lastSuit);
                break;
            default:
                break;
        }
        return allCards;
    }
    /// <summary>
    /// Sorts myCards in place by SortOrder and returns the first card whose Compare with
    /// compareCard is enGreater, or simply the first card when compareCard is null. Null when the
    /// list is empty or no card is greater.
    /// </summary>
    private static CardListVo GetOneCardSuit_Single(List<CardVo> myCards, CardVo compareCard)
    {
        if (myCards.Count < 1)
        {
            return null;
        }
        myCards.Sort(CardRule.SortOrder);
        foreach (CardVo card in myCards)
        {
            if (compareCard != null)
            {
                if (card.Compare(compareCard) != enCardCompare.enGreater)
                {
                    continue;
                }
            }
            return new CardListVo(new List<CardVo>(){card});
        }
        return null;
    }
    /// <summary>
    /// One pair that beats compareCard. Ranks held exactly twice are tried first, then ranks held
    /// three times, then four; a rank qualifies when the first card of its group, after
    /// SortInvertedOrder, is greater than compareCard. The first two cards of the chosen group are
    /// returned.
    /// </summary>
    private static CardListVo GetOneCardSuit_Pair(List<CardVo> myCards, CardVo compareCard)
    {
        if (myCards.Count < 2)
        {
            return null;
        }
        Dictionary<enCardNum, List<CardVo>> cardsDict = CardUtil.GetCardNumDict(myCards);
        List<List<CardVo>> pairCards = new List<List<CardVo>>();
        List<List<CardVo>> threeCards = new List<List<CardVo>>();
        List<List<CardVo>> fourCards = new List<List<CardVo>>();
        foreach (KeyValuePair<enCardNum, List<CardVo>> kv in cardsDict)
        {
            List<CardVo> cards = kv.Value;
            cards.Sort(CardRule.SortInvertedOrder);
            if (cards.Count <= 1)
                continue;
            CardVo maxNum = cards[0];
            if (compareCard != null)
            {
                if (maxNum.Compare(compareCard) != enCardCompare.enGreater)
                {
                    continue;
                }
            }
            if (cards.Count == 4)
            {
                fourCards.Add(cards);
            }
            else if (cards.Count == 3)
            {
                threeCards.Add(cards);
            }
            else if (cards.Count == 2)
            {
                pairCards.Add(cards);
            }
        }
        if (pairCards.Count > 0)
        {
            // Among groups of one size, the group whose first card sorts first by the integer
            // value of CardRule.CompareCard is chosen.
            pairCards.Sort(delegate (List<CardVo> lhm, List<CardVo> rhm) {
                CardVo l = lhm[0];
                CardVo r = rhm[0];
                return (int)CardRule.CompareCard(l, r);
            });
            List<CardVo> cards = pairCards[0];
            return new CardListVo(cards);
        }
        else if (threeCards.Count > 0)
        {
            threeCards.Sort(delegate (List<CardVo> lhm, List<CardVo> rhm) {
                CardVo l = lhm[0];
                CardVo r = rhm[0];
                return (int)CardRule.CompareCard(l, r);
            });
            List<CardVo> cards = threeCards[0];
            return new CardListVo(new List<CardVo>(){cards[0], cards[1] });
        }
        else if (fourCards.Count > 0)
        {
            fourCards.Sort(delegate (List<CardVo> lhm, List<CardVo> rhm) {
                CardVo l = lhm[0];
                CardVo r = rhm[0];
                return (int)CardRule.CompareCard(l, r);
            });
            List<CardVo> cards = fourCards[0];
            return new CardListVo(new List<CardVo>() { cards[0], cards[1] });
        }
        return null;
    }
    /// <summary>
    /// Same scheme as GetOneCardSuit_Pair for three cards: a rank held exactly three times is used
    /// before a four is split, and the group's first card after SortInvertedOrder must beat
    /// compareCard.
    /// </summary>
    private static CardListVo GetOneCardSuit_Three(List<CardVo> myCards, CardVo compareCard)
    {
        if (myCards.Count < 3)
        {
            return null;
        }
        Dictionary<enCardNum, List<CardVo>> cardsDict = CardUtil.GetCardNumDict(myCards);
        List<List<CardVo>> threeCards = new List<List<CardVo>>();
        List<List<CardVo>> fourCards = new List<List<CardVo>>();
        foreach (KeyValuePair<enCardNum, List<CardVo>> kv in cardsDict)
        {
            List<CardVo> cards = kv.Value;
            cards.Sort(CardRule.SortInvertedOrder);
            if (cards.Count <= 2)
                continue;
            CardVo maxNum = cards[0];
            if (compareCard != null)
            {
                if (maxNum.Compare(compareCard) != enCardCompare.enGreater)
                {
                    continue;
                }
            }
            if (cards.Count == 4)
            {
                fourCards.Add(cards);
            }
            else if (cards.Count == 3)
            {
                threeCards.Add(cards);
            }
        }
        if (threeCards.Count > 0)
        {
            threeCards.Sort(delegate (List<CardVo> lhm, List<CardVo> rhm) {
                CardVo l = lhm[0];
                CardVo r = rhm[0];
                return (int)CardRule.CompareCard(l, r);
            });
            List<CardVo> cards = threeCards[0];
            return new CardListVo(new List<CardVo>() { cards[0], cards[1], cards[2]});
        }
        else if (fourCards.Count > 0)
        {
            fourCards.Sort(delegate (List<CardVo> lhm, List<CardVo> rhm) {
                CardVo l = lhm[0];
                CardVo r = rhm[0];
                return (int)CardRule.CompareCard(l, r);
            });
            List<CardVo> cards = fourCards[0];
            return new CardListVo(new List<CardVo>() { cards[0], cards[1], cards[2] });
        }
        return null;
    }
    /// <summary>
    /// A four of one rank that beats compareCard, plus a kicker taken by GetOneCardSuit_Single from
    /// the other cards; it builds its own rank dictionary. Null with fewer than five cards, no
    /// qualifying four, or no kicker.
    /// </summary>
    private static CardListVo GetOneCardSuit_FourWithSingle(List<CardVo> myCards, CardVo compareCard)
    {
        if (myCards.Count < 5)
        {
            return null;
        }
        Dictionary<enCardNum, List<CardVo>> cardsDict = new Dictionary<enCardNum, List<CardVo>>();
        foreach (CardVo card in myCards)
        {
            if (cardsDict.ContainsKey(card.Num))
            {
                cardsDict[card.Num].Add(card);
            }
            else
            {
                List<CardVo> tmpList = new List<CardVo>();
                tmpList.Add(card);
                cardsDict.Add(card.Num, tmpList);
            }
        }
        List<List<CardVo>> fourCards = new List<List<CardVo>>();
        foreach (KeyValuePair<enCardNum, List<CardVo>> kv in cardsDict)
        {
            List<CardVo> cards = kv.Value;
            cards.Sort(CardRule.SortInvertedOrder);
            if (cards.Count < 4)
                continue;
            CardVo maxNum = cards[0];
            if (compareCard != null)
            {
                if (maxNum.Compare(compareCard) != enCardCompare.enGreater)
                {
                    continue;
                }
            }
            fourCards.Add(cards);
        }
        if (fourCards.Count > 0)
        {
            fourCards.Sort(delegate (List<CardVo> lhm, List<CardVo> rhm){
                CardVo l = lhm[0];
                CardVo r = rhm[0];
                return (int)CardRule.CompareCard(l, r);
            });
            List<CardVo> cards = fourCards[0];
            List<CardVo> tmpCards = new List<CardVo>();
            // The kicker comes from a copy with the four removed, so the sort inside
            // GetOneCardSuit_Single leaves myCards alone.
            List<CardVo> tmpCards1 = new List<CardVo>(myCards);
            for (int i = 0; i < 4; i++)
            {
                CardVo card = cards[i];
                tmpCards.Add(card);
                tmpCards1.Remove(card);
            }
            CardListVo otherCard = GetOneCardSuit_Single(tmpCards1, null);
            if (otherCard == null)
            {
                return null;
            }
            List<CardVo> otherCards = otherCard.GetCards();
            tmpCards.Add(otherCards[0]);
            return new CardListVo(tmpCards);
        }
        return null;
    }
    /// <summary>
    /// A three that beats compareCard from GetOneCardSuit_Three, plus the pair GetOneCardSuit_Pair
    /// picks from the other cards with no comparison. Null when either part is missing.
    /// </summary>
    private static CardListVo GetOneCardSuit_Gourd(List<CardVo> myCards, CardVo compareCard)
    {
        if (myCards.Count < 5)
        {
            return null;
        }
        CardListVo three = GetOneCardSuit_Three(myCards, compareCard);
        if (three == null)
        {
            return null;
        }
        List<CardVo> cards = three.GetCards();
        List<CardVo> tmp = new List<CardVo>(myCards);
        foreach(CardVo card in cards)
        {
            tmp.Remove(card);
        }
        CardListVo pair = GetOneCardSuit_Pair(tmp, null);
        if (pair == null)
        {
            return null;
        }
        foreach(CardVo card in pair.GetCards())
        {
            // The pair is appended to the list returned by three.GetCards() before it is wrapped
            // as the result.
            cards.Add(card);
        }
        return new CardListVo(cards);
    }
    /// <summary>
    /// First straight in FindStraight order that beats compareCard and can be formed without all
    /// five cards sharing a color, taking for each rank the card that sorts first by the integer
    /// value of CardRule.CompareCard. count only gates the early exits; the templates are always
    /// five ranks.
    /// </summary>
    public static CardListVo GetOneCardSuit_Straight(List<CardVo> myCards, CardVo compareCard, int count)
    {
        if (myCards.Count < count)
        {
            return null;
        }
        List<AIStraight> listStragiht = FindStraight(myCards, count);
        foreach (AIStraight straightVo in listStragiht)
        {
            enCardNum bigNum = straightVo.CompareNum;
            if (compareCard != null)
            {
                // Straights are ranked by compare rank first; an equal compare rank goes on to the
                // card-level check.
                enCardCompare res = CardRule.CompareCardNum(bigNum, compareCard.Num);
                if (res == enCardCompare.enLess)
                {
                    continue;
                }
                else if (res == enCardCompare.enEqual)
                {
                    // On an equal compare rank, only cards of that rank strictly greater than
                    // compareCard stay; if none do, the straight is skipped. This edits the
                    // AIStraight's copied lists, not the hand.
                    List<CardVo> equals = straightVo.Cards[bigNum];
                    bool find = false;
                    List<CardVo> tmp = new List<CardVo>(equals);
                    foreach (CardVo equal in tmp)
                    {
                        res = CardRule.CompareCard(equal, compareCard);
                        if (res != enCardCompare.enGreater)
                        {
                            equals.Remove(equal);
                            continue;
                        }
                        find = true;
                    }
                    if (!find)
                    {
                        continue;
                    }
                }
            }
            // Groups the straight's cards by color to find a color that covers every rank.
            Dictionary<enCardColor, List<CardVo>> colorMap = new Dictionary<enCardColor, List<CardVo>>();
            foreach (KeyValuePair<enCardNum, List<CardVo>> kv in straightVo.Cards)
            {
                List<CardVo> list = kv.Value;
                foreach (CardVo card in list)
                {
                    if (colorMap.ContainsKey(card.Color))
                    {
                        colorMap[card.Color].Add(card);
                    }
                    else
                    {
                        List<CardVo> tmp = new List<CardVo>();
                        tmp.Add(card);
                        colorMap.Add(card.Color, tmp);
                    }
                }
            }
            bool findSameColor = true;
            foreach (KeyValuePair<enCardColor, List<CardVo>> kv in colorMap)
            {
                if (!findSameColor)
                {
                    break;
                }
                List<CardVo> list = kv.Value;
                // A color holding one card per rank could form a straight flush, so its cards are
                // removed from the rank lists; if that empties a rank, every version of this
                // straight shares that color and it is skipped. E.g. ranks 3 to 7 whose only 3 is
                // a spade, with a spade at every rank: removing spades empties the 3.
                if (list.Count == straightVo.Cards.Count)
                {
                    foreach (CardVo card in list)
                    {
                        List<CardVo> li = straightVo.Cards[card.Num];
                        li.Remove(card);
                        if (li.Count == 0)
                        {
                            findSameColor = false;
                            break;
                        }
                    }
                }
            }
            if (!findSameColor)
            {
                continue;
            }
            // One card per rank, the first after sorting each list by the integer value of
            // CardRule.CompareCard.
            List<CardVo> retCards = new List<CardVo>();
            foreach (KeyValuePair<enCardNum, List<CardVo>> kv in straightVo.Cards)
            {
                List<CardVo> cards = kv.Value;
                cards.Sort(delegate (CardVo lhm, CardVo rhm) {
                    return (int)CardRule.CompareCard(lhm, rhm);
                });
                retCards.Add(cards[0]);
            }
            return new CardListVo(retCards);
        }
        return null;
    }
    /// <summary>
    /// Searches every color for five-rank straights and keeps the one whose compare card (this
    /// color's card at the compare rank) is lowest under CardRule.CompareCard while still beating
    /// compareCard.
    /// </summary>
    private static CardListVo GetOneCardSuit_StraightFlush(List<CardVo> myCards, CardVo compareCard)
    {
        if (myCards.Count < 5)
        {
            return null;
        }
        Dictionary<enCardColor, List<CardVo>> colors = CardUtil.GetCardColorDict(myCards);
        CardVo compare = null;
        CardListVo ret = null;
        foreach (KeyValuePair<enCardColor, List<CardVo>> kv in colors)
        {
            List<AIStraight> straights = FindStraight(kv.Value, 5);
            foreach (AIStraight straight in straights)
            {
                enCardNum bigNum = straight.CompareNum;
                List<CardVo> list = straight.Cards[bigNum];
                // All cards here share one color, so list[0].Color is that color; the new CardVo
                // is only used for comparisons.
                CardVo vo = new CardVo(bigNum, list[0].Color);
                if (compareCard != null)
                {
                    if (CardRule.CompareCard(vo, compareCard) != enCardCompare.enGreater)
                    {
                        continue;
                    }
                }
                // A later straight replaces the kept one only when the kept card compares greater;
                // e.g. straight flushes topped by a 7 and a 9 that both beat compareCard leave the
                // 7.
                if (compare != null)
                {
                    if (CardRule.CompareCard(compare, vo) != enCardCompare.enGreater)
                    {
                        continue;
                    }
                }
                compare = vo;
                List<CardVo> cardVos = new List<CardVo>();
                foreach (KeyValuePair<enCardNum, List<CardVo>> v in straight.Cards)
                {
                    List<CardVo> l = v.Value;
                    l.Sort(delegate (CardVo lhm, CardVo rhm) {
                        return (int)CardRule.CompareCard(lhm, rhm);
                    });
                    cardVos.Add(l[0]);
                }
                ret = new CardListVo(cardVos);
            }
        }
        return ret;
    }

    /// <summary>
    /// Recursively lists the ways to split cardList into suits, each as one CardsSuitProject in
    /// ret. At each level every straight, then every four with a kicker, gourd, three and pair is
    /// tried as the suit taken out, recursing on the rest with a growing ban set; last comes one
    /// partition playing every card as a single.
    /// </summary>
    public static AllCardsSuitProject GetSuitProject(List<CardVo> cardList, HashSet<enB2Rule> ban)
    {
        AllCardsSuitProject ret = new AllCardsSuitProject();
        // Rank groups from CardUtil.GetCardNumDict; one group list object is placed in several of
        // the collections below.
        Dictionary<enCardNum, List<CardVo>> cardsDict = CardUtil.GetCardNumDict(cardList);
        List<List<CardVo>> pairCards = new List<List<CardVo>>();
        List<List<CardVo>> threeCards = new List<List<CardVo>>();
        List<List<CardVo>> fourCards = new List<List<CardVo>>();
        foreach (KeyValuePair<enCardNum, List<CardVo>> kv in cardsDict)
        {
            List<CardVo> cards = kv.Value;
            // A group of four or more can supply a pair, a three or a four; it is sorted by
            // CardVo.Compare before the three is taken, and since pairCards and fourCards hold the
            // same list object they see that order too.
            if (cards.Count >= 4)
            {
                pairCards.Add(cards);
                fourCards.Add(cards);
                cards.Sort(delegate (CardVo lhm, CardVo rhm) {
                    return (int)lhm.Compare(rhm);
                });
                threeCards.Add(cards);
            }
            else if (cards.Count == 3)
            {
                // Three cards of a rank give a pair or a three; two give only a pair.
                pairCards.Add(cards);
                threeCards.Add(cards);
            }
            else if (cards.Count == 2)
            {
                pairCards.Add(cards);
            }
        }

        // 是否有顺子
        if (!ban.Contains(enB2Rule.Straight))
        {
            // Straights use the caller's ban unchanged, so the remainder after one straight can
            // still be split with more straights.
            List<CardListVo> allStraight = GetAllStraight(cardList);
            if (allStraight.Count > 0)
            {
                foreach (CardListVo straight in allStraight)
                {
                    List<CardVo> list = new List<CardVo>(cardList);
                    CardUtil.RemoveCards(list, straight);
                    // A straight that uses up the whole list is a complete partition by itself.
                    if (list.Count == 0)
                    {
                        CardsSuitProject project = new CardsSuitProject();
                        project.AddCards(straight);
                        ret.AddProject(project);
                    }
                    else
                    {
                        // Otherwise the straight is added via AddCardListVo to the partitions of
                        // the remainder, which are merged into ret.
                        AllCardsSuitProject otherProject = GetSuitProject(list, ban);
                        otherProject.AddCardListVo(straight);
                        ret.AddProjectList(otherProject);
                    }
                }
            }
        }
        
        // 是否有炸弹
        HashSet<enB2Rule> banRule1 = new HashSet<enB2Rule>(ban);
        // From here Straight is banned in the recursions, so once any other suit is taken out the
        // rest is split without straights.
        banRule1.Add(enB2Rule.Straight);
        if (!banRule1.Contains(enB2Rule.FourWithSingle))
        {
            // Needs five cards. The whole rank group is the four and every other card in turn is
            // its kicker; when exactly one card is left, that card is the kicker and the partition
            // is complete.
            if (cardList.Count >= 5)
            {
                foreach (List<CardVo> fours in fourCards)
                {
                    List<CardVo> fourCardList = new List<CardVo>(fours);
                    List<CardVo> allList = new List<CardVo>(cardList);
                    CardUtil.RemoveCards(allList, fourCardList);
                    if (allList.Count == 1)
                    {
                        CardsSuitProject suitProject = new CardsSuitProject();
                        fourCardList.Add(allList[0]);
                        suitProject.AddCards(new CardListVo(fourCardList));
                        ret.AddProject(suitProject);
                    }
                    else
                    {
                        foreach (CardVo other in allList)
                        {
                            List<CardVo> newCardList = new List<CardVo>(fours);
                            newCardList.Add(other);
                            List<CardVo> newAllList = new List<CardVo>(allList);
                            CardUtil.RemoveCard(newAllList, other);
                            // banRule1 still allows FourWithSingle, so the remainder can hold
                            // another four.
                            AllCardsSuitProject newAllProtject = GetSuitProject(newAllList, banRule1);
                            CardListVo suit = new CardListVo(newCardList);
                            newAllProtject.AddCardListVo(suit);
                            ret.AddProjectList(newAllProtject);
                        }
                    }
                }
            }
        }
        // 是否有葫芦
        HashSet<enB2Rule> banRule2 = new HashSet<enB2Rule>(banRule1);
        // Gourds pair every three with every pair of another rank, using the first three and first
        // two cards of each group; the recursion bans straights and fours.
        banRule2.Add(enB2Rule.FourWithSingle);
        if (!banRule2.Contains(enB2Rule.Gourd))
        {
            if (cardList.Count >= 5)
            {
                foreach (List<CardVo> three in threeCards)
                {
                    foreach (List<CardVo> pair in pairCards)
                    {
                        // A three and a pair of the same rank would reuse cards, so that
                        // combination is skipped.
                        if (pair[0].Num == three[0].Num)
                        {
                            continue;
                        }
                        List<CardVo> gourd = new List<CardVo>();
                        gourd.Add(three[0]);
                        gourd.Add(three[1]);
                        gourd.Add(three[2]);
                        gourd.Add(pair[0]);
                        gourd.Add(pair[1]);
                        List<CardVo> lastCards = new List<CardVo>(cardList);
                        CardUtil.RemoveCards(lastCards, gourd);
                        if (lastCards.Count == 0)
                        {
                            CardsSuitProject suitProject = new CardsSuitProject();
                            suitProject.AddCards(new CardListVo(gourd));
                            ret.AddProject(suitProject);
                        }
                        else
                        {
                            AllCardsSuitProject newAllProtject = GetSuitProject(lastCards, banRule2);
                            CardListVo suit = new CardListVo(gourd);
                            newAllProtject.AddCardListVo(suit);
                            ret.AddProjectList(newAllProtject);
                        }
                    }
                }
            }
        }
        // 是否有三条
        HashSet<enB2Rule> banRule3 = new HashSet<enB2Rule>(banRule2);
        // Threes use the first three cards of each group; the recursion also bans gourds.
        banRule3.Add(enB2Rule.Gourd);
        if (!banRule3.Contains(enB2Rule.Three))
        {
            if (cardList.Count >= 3)
            {
                foreach (List<CardVo> three in threeCards)
                {
                    List<CardVo> gourd = new List<CardVo>();
                    gourd.Add(three[0]);
                    gourd.Add(three[1]);
                    gourd.Add(three[2]);
                    List<CardVo> lastCards = new List<CardVo>(cardList);
                    CardUtil.RemoveCards(lastCards, gourd);
                    if (lastCards.Count == 0)
                    {
                        CardsSuitProject suitProject = new CardsSuitProject();
                        suitProject.AddCards(new CardListVo(gourd));
                        ret.AddProject(suitProject);
                    }
                    else
                    {
                        AllCardsSuitProject newAllProtject = GetSuitProject(lastCards, banRule3);
                        CardListVo suit = new CardListVo(gourd);
                        newAllProtject.AddCardListVo(suit);
                        ret.AddProjectList(newAllProtject);
                    }
                }
            }
        }
        // 是否有对
        HashSet<enB2Rule> banRule4 = new HashSet<enB2Rule>(banRule3);
        // banRule4 adds Gourd again rather than Three, so a pair's remainder can still be split
        // into threes as well as pairs and singles.
        banRule4.Add(enB2Rule.Gourd);
        if (!banRule4.Contains(enB2Rule.Pair))
        {
            if (cardList.Count >= 2)
            {
                foreach (List<CardVo> pair in pairCards)
                {
                    List<CardVo> pairCard = new List<CardVo>();
                    pairCard.Add(pair[0]);
                    pairCard.Add(pair[1]);
                    List<CardVo> lastCards = new List<CardVo>(cardList);
                    CardUtil.RemoveCards(lastCards, pairCard);
                    if (lastCards.Count == 0)
                    {
                        CardsSuitProject suitProject = new CardsSuitProject();
                        suitProject.AddCards(new CardListVo(pairCard));
                        ret.AddProject(suitProject);
                    }
                    else
                    {
                        AllCardsSuitProject allProject = GetSuitProject(lastCards, banRule4);
                        CardListVo suit = new CardListVo(pairCard);
                        allProject.AddCardListVo(suit);
                        ret.AddProjectList(allProject);
                    }
                }
            }
        }
        // 是否有单牌
        HashSet<enB2Rule> banRule5 = new HashSet<enB2Rule>(banRule4);
        // Single is banned only if the caller's set holds it, so with the empty initial ban every
        // level adds the all-singles partition.
        banRule5.Add(enB2Rule.Pair);
        if (!banRule5.Contains(enB2Rule.Single))
        {
            CardsSuitProject suitProject = new CardsSuitProject();
            foreach (CardVo card in cardList)
            {
                List<CardVo> newCard = new List<CardVo>();
                newCard.Add(card);
                suitProject.AddCards(new CardListVo(newCard));
            }
            ret.AddProject(suitProject);
        }
        return ret;
    }

    /// <summary>
    /// Cheapest partition of handList under an empty ban set; the all-singles partition is always
    /// among those compared.
    /// </summary>
    public static AIBestSuit GetMinScore(List<CardVo> handList, int lastPlayerHandCards)
    {
        AllCardsSuitProject allSuitProject = GetSuitProject(handList, new HashSet<enB2Rule>());
        return GetMinScore(allSuitProject, lastPlayerHandCards);
    }

    /// <summary>
    /// Strict comparison keeps the first partition in GetSuitProject order among equal scores; if
    /// none scores below 99999999, Project and Score keep AIBestSuit's defaults.
    /// </summary>
    private static AIBestSuit GetMinScore(AllCardsSuitProject allSuitProject, int lastPlayerHandCards)
    {
        AIBestSuit ret = new AIBestSuit();
        int resultScore = 99999999;
        foreach (CardsSuitProject suitProject in allSuitProject.m_project)
        {
            int currentScore = GetScore(suitProject, lastPlayerHandCards);
            if (resultScore > currentScore)
            {
                resultScore = currentScore;
                ret.Project = suitProject;
                ret.Score = currentScore;
            }
        }
        return ret;
    }

    /// <summary>
    /// Prices one suit, lower being better; GetMinScore sums these per partition. With v =
    /// B2Rule.GetCardCompareValue of the compare card: single 10000 - v; pair 9000 - v above 5
    /// cards, else 11000 - v; three 8000 - v or 10700 - v; gourd 15000 - v; straight 20000 - v
    /// above 3 cards, else 41000 - v. Bombs: 400 - v or 200 - v for counts 1 to 5, else -400 or
    /// -600.
    /// </summary>
    public static int GetScore(CardListVo cardListVo, int lastPlayerHandCards)
    {
        int score = 0;
        B2CardSuit suit = B2RuleUtil.GetCardSuit(cardListVo);
        // suit is used without a check, so cardListVo must parse as a rule.
        switch (suit.Rule)
        {
            case enB2Rule.Single:
                {
                    score = 10000 - B2Rule.GetCardCompareValue(suit.CompareCard);
                    // A single of MaxCard's rank loses 2000 when the count is 1 to 7, otherwise
                    // its score becomes exactly -2; e.g. a lone 2 against a 10-card hand scores -2
                    // whatever its color.
                    if (suit.CompareCard.Num == MaxCard.Num)
                    {
                        if (lastPlayerHandCards > 0 && lastPlayerHandCards <= 7)
                        {
                            score -= 2000;
                        }
                        else
                        {
                            score = -2;
                        }
                    }
                    break;
                }
            case enB2Rule.Pair:
                {
                    if (lastPlayerHandCards > 5)
                    {
                        score = 10000 - B2Rule.GetCardCompareValue(suit.CompareCard) - 1000;
                    }
                    else
                    {
                        score = 10000 - B2Rule.GetCardCompareValue(suit.CompareCard) + 1000;
                    }
                    // Pairs of MaxCard's rank lose 1500 for counts 1 to 7 and become -2 otherwise;
                    // threes below lose 1500 or become -1.
                    if (suit.CompareCard.Num == MaxCard.Num)
                    {
                        if (lastPlayerHandCards > 0 && lastPlayerHandCards <= 7)
                        {
                            score -= 1500;
                        }
                        else
                        {
                            score = -2;
                        }
                    }
                    break;
                }
            case enB2Rule.Three:
                {
                    if (lastPlayerHandCards > 5)
                    {
                        score = 10000 - B2Rule.GetCardCompareValue(suit.CompareCard) - 2000;
                    }
                    else
                    {
                        score = 10000 - B2Rule.GetCardCompareValue(suit.CompareCard) + 700;
                    }
                    if (suit.CompareCard.Num == MaxCard.Num)
                    {
                        if (lastPlayerHandCards > 0 && lastPlayerHandCards <= 7)
                        {
                            score -= 1500;
                        }
                        else
                        {
                            score = -1;
                        }
                    }
                    break;
                }
            case enB2Rule.Gourd:
                {
                    score = 10000 - B2Rule.GetCardCompareValue(suit.CompareCard) + 5000;
                    if (suit.CompareCard.Num == MaxCard.Num)
                    {
                        // The gourd's MaxCard reduction does not depend on the card count.
                        score -= 1500;
                    }
                    break;
                }
            case enB2Rule.Straight:
                {
                    // A count of 3 or less makes straights dearer: 41000 - v instead of 20000 - v.
                    if (lastPlayerHandCards > 3)
                    {
                        score = 20000 - B2Rule.GetCardCompareValue(suit.CompareCard);
                    }
                    else
                    {
                        score = 40000 - B2Rule.GetCardCompareValue(suit.CompareCard) + 1000;
                    }
                    break;
                }
            case enB2Rule.FourWithSingle:
                {
                    if (lastPlayerHandCards > 0 && lastPlayerHandCards < 6)
                    {
                        score = 400 - B2Rule.GetCardCompareValue(suit.CompareCard);
                    }
                    else
                    {
                        score = -400;
                    }
                    // A four whose rank differs from B2RuleUtil.FirstCard's but whose kicker is
                    // exactly that card gets 800 added.
                    CardVo firstCard = B2RuleUtil.FirstCard;
                    if (suit.CompareCard.Num != firstCard.Num)
                    {
                        List<CardVo> cards = cardListVo.GetCards();
                        foreach (CardVo card in cards)
                        {
                            if (card.Num == firstCard.Num && card.Color == firstCard.Color)
                            {
                                score += 800;
                                break;
                            }
                        }
                    }
                    break;
                }
            case enB2Rule.StraightFlush:
                {
                    if (lastPlayerHandCards > 0 && lastPlayerHandCards < 6)
                    {
                        score = 200 - B2Rule.GetCardCompareValue(suit.CompareCard);
                    }
                    else
                    {
                        score = -600;
                    }
                    break;
                }
            default:
                break;
        }
        return score;
    }

    /// <summary>
    /// Sums the suit prices over a partition; e.g. a non-2 pair and a non-2 single against 8 cards
    /// give (9000 - v1) + (10000 - v2).
    /// </summary>
    public static int GetScore(CardsSuitProject suitProject, int lastPlayerHandCards)
    {
        int score = 0;
        foreach (CardListVo cards in suitProject.CardSuitList)
        {
            int tmpScore = GetScore(cards, lastPlayerHandCards);
            score += tmpScore;
        }
        return score;
    }

    /// <summary>
    /// Every combination of size cards from arr starting at index start; e.g. 6 cards with size 5
    /// give 6 lists. Lists are built from the deepest call outward, so they run from highest index
    /// to lowest, and their first element is a new CardVo copied from Num and Color while the rest
    /// are arr's own instances.
    /// </summary>
    public static List<List<CardVo>> FindFulsh(List<CardVo> arr, int start, int size)
    {
        List<List<CardVo>> result = new List<List<CardVo>>();
        if (size == 1)
        {
            for (int i = start; i < arr.Count; i++)
            {
                List<CardVo> list = new List<CardVo>();
                list.Add(new CardVo(arr[i].Num, arr[i].Color));
                result.Add(list);
            }
            return result;
        }
        // i stops at arr.Count - size so enough cards remain after it to fill the combination.
        for (int i = start; i <= arr.Count - size; i++)
        {
            List<List<CardVo>> tmpList = FindFulsh(arr, i + 1, size - 1);
            foreach (List<CardVo> j1 in tmpList)
            {
                j1.Add(arr[i]);
                result.Add(j1);
            }
        }
        return result;
    }
    /// <summary>
    /// Every five-rank template from InitStragiht whose ranks all appear in list, each as an
    /// AIStraight holding copies of the hand's cards per rank, sorted by the integer value of
    /// CardRule.CompareCardNum on the compare rank. count is only checked against the number of
    /// distinct ranks.
    /// </summary>
    public static List<AIStraight> FindStraight(List<CardVo> list, int count)
    {
        List<AIStraight> ret = new List<AIStraight>();
        Dictionary<enCardNum, List<CardVo>> cards = CardUtil.GetCardNumDict(list);
        if (cards.Count < count)
        {
            return ret;
        }
        // A shallow copy, so pruning leaves m_straight intact; the shared StraightVo objects are
        // only read.
        Dictionary<enCardNum, StraightVo> straights = new Dictionary<enCardNum, StraightVo>(m_straight);
        // Jokers are skipped because they have no m_card2straight entry; each missing rank removes
        // every template that uses it.
        foreach (enCardNum num in CardUtil.NumArray)
        {
            if (num == enCardNum.enBlackJoker || num == enCardNum.enRedJoker)
                continue;
            if (!cards.ContainsKey(num))
            {
                List<enCardNum> array = m_card2straight[num];
                foreach (enCardNum i in array)
                {
                    straights.Remove(i);
                }
            }
        }

        foreach (KeyValuePair<enCardNum, StraightVo> kv in straights)
        {
            enCardNum compareNum = kv.Value.compareNum;
            List<enCardNum> l = kv.Value.cardList;
            bool isOK = true;
            // Re-checks each surviving template rank by rank before building its AIStraight.
            foreach (enCardNum i in l)
            {
                if (!cards.ContainsKey(i))
                {
                    isOK = false;
                    break;
                }
            }
            if (isOK)
            {
                AIStraight st = new AIStraight();
                st.CompareNum = compareNum;
                foreach (enCardNum i in l)
                {
                    // Per-rank lists are copied, so callers can remove cards from st.Cards without
                    // touching the rank dictionary.
                    st.Cards.Add(i, new List<CardVo>(cards[i]));
                }
                ret.Add(st);
            }
        }
        if (ret.Count > 1)
        {
            ret.Sort(delegate (AIStraight lhm, AIStraight rhm) {
                return (int)CardRule.CompareCardNum(lhm.CompareNum, rhm.CompareNum);
            });
        }
        return ret;
    }
    /// <summary>
    /// 找出所有5个数连续的牌组。
    /// </summary>
    public static List<CardListVo> GetAllStraight(List<CardVo> myCards)
    {
        // Five-card straights for GetSuitProject. For each template found: if one color covers all
        // five ranks, only that color's five cards are returned for it; otherwise one card is
        // fixed for each of the first four ranks and one suit is added per card of the last rank,
        // e.g. two 7s in 3 to 7 give two suits differing only in the 7.
        List<CardListVo> ret = new List<CardListVo>();
        if (myCards.Count < 5)
        {
            return ret;
        }
        List<AIStraight> listStragiht = FindStraight(myCards, 5);
        foreach (AIStraight straightVo in listStragiht)
        {
            enCardNum bigNum = straightVo.CompareNum;
            Dictionary<enCardColor, List<CardVo>> colorMap = new Dictionary<enCardColor, List<CardVo>>();
            foreach (KeyValuePair<enCardNum, List<CardVo>> kv in straightVo.Cards)
            {
                List<CardVo> list = kv.Value;
                foreach (CardVo card in list)
                {
                    if (colorMap.ContainsKey(card.Color))
                    {
                        colorMap[card.Color].Add(card);
                    }
                    else
                    {
                        List<CardVo> tmp = new List<CardVo>();
                        tmp.Add(card);
                        colorMap.Add(card.Color, tmp);
                    }
                }
            }
            bool findSameColor = false;
            foreach (KeyValuePair<enCardColor, List<CardVo>> kv in colorMap)
            {
                List<CardVo> list = kv.Value;
                // The first color that covers every rank is used and the template is finished, so
                // no mixed-color straight of these ranks is added.
                if (list.Count == straightVo.Cards.Count)
                {
                    ret.Add(new CardListVo(list));
                    findSameColor = true;
                    break;
                }
            }
            if (findSameColor)
            {
                continue;
            }
            List<CardVo> bySum = new List<CardVo>();
            int count = 0;
            foreach (KeyValuePair<enCardNum, List<CardVo>> kv in straightVo.Cards)
            {
                List<CardVo> cards = kv.Value;
                // The first four entries, in the order the dictionary enumerates them, each give
                // the card that sorts first by the integer value of CardRule.CompareCard; only the
                // fifth rank varies.
                if (count < 4)
                {
                    cards.Sort(delegate (CardVo lhm, CardVo rhm) {
                        return (int)CardRule.CompareCard(lhm, rhm);
                    });
                    bySum.Add(cards[0]);
                }
                else
                {
                    foreach (CardVo otherOne in cards)
                    {
                        List<CardVo> tmpList = new List<CardVo>(bySum);
                        tmpList.Add(otherOne);
                        ret.Add(new CardListVo(tmpList));
                    }
                }
                count++;
            }
        }
        return ret;
    }

    /// <summary>
    /// Every mixed-color straight that beats suitCompareCard, or all of them when it is null, one
    /// per choice of card at each of the five ranks; e.g. two cards at every rank give 32
    /// combinations minus the one-color ones. Unless onlyRule is set, flushes, gourds, fours with a
    /// single and straight flushes that beat the same suit are appended.
    /// </summary>
    public static List<CardListVo> GetAllCardSuit_Straight(List<CardVo> myCards, B2CardSuit suitCompareCard, bool onlyRule = false)
    {
        List<CardListVo> ret = new List<CardListVo>();
        if (myCards.Count < 5)
        {
            return ret;
        }
        List<AIStraight> listStragiht = FindStraight(myCards, 5);
        foreach (AIStraight straightVo in listStragiht)
        {
            enCardNum bigNum = straightVo.CompareNum;
            //先移除相应的最大牌
            if (suitCompareCard != null)
            {
                CardVo card = suitCompareCard.CompareCard;
                enCardCompare res = CardRule.CompareCardNum(bigNum, card.Num);

                List<CardVo> equals = straightVo.Cards[bigNum];
                List<CardVo> tmp = new List<CardVo>(equals);
                long sum = CalcSummation(straightVo.GetCardList());
                // A larger enB2Rule value is treated as a stronger rule, so a compare suit above
                // Straight rules out every straight; against a straight, a template whose
                // GetCardList summation is not above it is dropped before combinations are tried.
                if (suitCompareCard.Rule > enB2Rule.Straight || (suitCompareCard.Rule == enB2Rule.Straight && sum <= suitCompareCard.Summation))
                {
                    foreach (CardVo equal in tmp)
                    {
                        equals.Remove(equal);
                    }
                    continue;
                }
            }
            List<List<CardVo>> lists = straightVo.GetList();
            List<CardVo> num1 = lists[0];
            List<CardVo> num2 = lists[1];
            List<CardVo> num3 = lists[2];
            List<CardVo> num4 = lists[3];
            List<CardVo> num5 = lists[4];
            foreach (CardVo card1 in num1)
            {
                foreach (CardVo card2 in num2)
                {
                    foreach (CardVo card3 in num3)
                    {
                        foreach (CardVo card4 in num4)
                        {
                            foreach (CardVo card5 in num5)
                            {
                                // Five cards of one color are a straight flush and are left to
                                // GetAllCardSuit_StraightFlush.
                                if (card1.Color == card2.Color && card2.Color == card3.Color && card3.Color == card4.Color && card4.Color == card5.Color)
                                {
                                    continue;//说明是同花
                                }
                                List<CardVo> cards = new List<CardVo>();
                                cards.Add(card1);
                                cards.Add(card2);
                                cards.Add(card3);
                                cards.Add(card4);
                                cards.Add(card5);
                                //只判断顺子大于传进来的suit
                                if (suitCompareCard != null)
                                {
                                    // Each combination must also have a strictly higher
                                    // CalcSummation, which sorts cards in place before it is
                                    // wrapped.
                                    long sum = CalcSummation(cards);
                                    if (sum <= suitCompareCard.Summation)
                                    {
                                        continue;
                                    }
                                }
                                ret.Add(new CardListVo(cards));
                            }
                        }
                    }
                }
            }
        }
        // Each appended generator runs with onlyRule false and appends its own stronger rules, so
        // the same gourd, four or straight flush can appear in ret several times.
        if (!onlyRule)
        {
            List<CardListVo> tmpSuits = GetAllCardSuit_Flush(myCards, suitCompareCard, false);
            AddSuitsToAllSuit(ret, tmpSuits);
            tmpSuits = GetAllCardSuit_Gourd(myCards, suitCompareCard, false);
            AddSuitsToAllSuit(ret, tmpSuits);
            tmpSuits = GetAllCardSuit_FourWithSingle(myCards, suitCompareCard, false);
            AddSuitsToAllSuit(ret, tmpSuits);
            tmpSuits = GetAllCardSuit_StraightFlush(myCards, suitCompareCard);
            AddSuitsToAllSuit(ret, tmpSuits);
        }
        return ret;
    }
    /// <summary>
    /// Straight flushes per color that beat suitCompareCard; one is skipped when the compare rule
    /// ranks above StraightFlush or, against a straight flush, when its CalcSummation is not
    /// greater. The first card of each rank list is taken.
    /// </summary>
    private static List<CardListVo> GetAllCardSuit_StraightFlush(List<CardVo> myCards, B2CardSuit suitCompareCard)
    {
        List<CardListVo> ret = new List<CardListVo>();
        if (myCards.Count < 5)
        {
            return ret;
        }
        Dictionary<enCardColor, List<CardVo>> colors = CardUtil.GetCardColorDict(myCards);
        foreach (KeyValuePair<enCardColor, List<CardVo>> kv in colors)
        {
            List<AIStraight> straights = FindStraight(kv.Value, 5);
            foreach(AIStraight straight in straights)
            {
                enCardNum bigNum = straight.CompareNum;
                if (suitCompareCard != null)
                {
                    List<CardVo> cardList = new List<CardVo>();
                    foreach (KeyValuePair<enCardNum, List<CardVo>> kv1 in straight.Cards)
                    {
                        cardList.Add(kv1.Value[0]);
                    }
                    long sum = CalcSummation(cardList);
                    if (suitCompareCard.Rule > enB2Rule.StraightFlush || (suitCompareCard.Rule == enB2Rule.StraightFlush && sum <= suitCompareCard.Summation))
                    {
                        continue;
                    }
                }
                List<CardVo> cardVos = new List<CardVo>();
                foreach (KeyValuePair<enCardNum, List<CardVo>> v in straight.Cards)
                {
                    List<CardVo> list = v.Value;
                    cardVos.Add(list[0]);
                }
                ret.Add(new CardListVo(cardVos));
            }
        }
        return ret;
    }

    /// <summary>
    /// Five-card one-color combinations that are not straight flushes and beat suitCompareCard;
    /// e.g. seven hearts give C(7,5) = 21 combinations to test. Unless onlyRule is set, gourds,
    /// fours with a single and straight flushes are appended.
    /// </summary>
    private static List<CardListVo> GetAllCardSuit_Flush(List<CardVo> myCards, B2CardSuit suitCompareCard, bool onlyRule = false)
    {
        List<CardListVo> ret = new List<CardListVo>();
        if (myCards.Count < 5)
        {
            return ret;
        }
        Dictionary<enCardColor, List<CardVo>> colors = CardUtil.GetCardColorDict(myCards);
        foreach (KeyValuePair<enCardColor, List<CardVo>> kv in colors)
        {
            List<List<CardVo>> allFulsh = FindFulsh(kv.Value, 0, 5);
            foreach (List<CardVo> cards in allFulsh)
            {
                // A combination is tested for a straight by running the straight-flush generator
                // on those five cards alone.
                List<CardListVo> tmp = GetAllCardSuit_StraightFlush(cards, null);
                if (tmp.Count > 0)
                {
                    continue;
                }
                List<CardVo> addCards = new List<CardVo>();
                for (int i = 0; i < cards.Count; i++)
                {
                    addCards.Add(cards[i]);
                }
                long sum = CalcSummation(addCards);
                if (suitCompareCard != null)
                {
                    // A compare suit above Flush cannot be beaten by a flush, and against a flush
                    // the summation must be strictly greater; compare suits below Flush let every
                    // flush through.
                    if (suitCompareCard.Rule > enB2Rule.Flush)
                    {
                        continue;
                    }
                    else if (suitCompareCard.Rule == enB2Rule.Flush && sum <= suitCompareCard.Summation)
                    {
                        continue;
                    }
                }
                ret.Add(new CardListVo(addCards));
            }
        }
        if (!onlyRule)
        {
            List<CardListVo> tmpSuits = GetAllCardSuit_Gourd(myCards, suitCompareCard, false);
            AddSuitsToAllSuit(ret, tmpSuits);
            tmpSuits = GetAllCardSuit_FourWithSingle(myCards, suitCompareCard, false);
            AddSuitsToAllSuit(ret, tmpSuits);
            tmpSuits = GetAllCardSuit_StraightFlush(myCards, suitCompareCard);
            AddSuitsToAllSuit(ret, tmpSuits);
        }
        return ret;
    }
    /// <summary>
    /// Every card that beats the compare single, each as its own suit; an empty list when the
    /// compare suit is not a single.
    /// </summary>
    private static List<CardListVo> GetAllCardSuit_Single(List<CardVo> myCards, B2CardSuit suitCompareCard)
    {
        List<CardListVo> ret = new List<CardListVo>();
        if (suitCompareCard != null)
        {
            if (suitCompareCard.Rule != enB2Rule.Single)
            {
                return ret;
            }
        }
        foreach (CardVo card in myCards)
        {
            if (suitCompareCard != null)
            {
                if (card.Compare(suitCompareCard.CompareCard) != enCardCompare.enGreater)
                {
                    continue;
                }
            }
            List<CardVo> list = new List<CardVo>();
            list.Add(card);
            ret.Add(new CardListVo(list));
        }
        // When the enTableSite.Next seat, read through MgrHelper.Table rather than m_tableMgr,
        // holds one card, the list is cut to its last entry after sorting by rule, compare card
        // and GetCompareValue. This also limits the kickers GetAllCardSuit_FourWithSingle builds.
        if (MgrHelper.Table.GetPlayer(enTableSite.Next).GetHandCardCount() == 1 && ret.Count > 0)
        {
            ret.Sort(delegate (CardListVo lhm, CardListVo rhm) {
                B2CardSuit lsuit = B2RuleUtil.GetCardSuit(lhm);
                B2CardSuit rsuit = B2RuleUtil.GetCardSuit(rhm);
                int result = (int)lsuit.Rule - (int)rsuit.Rule;
                if (result == 0)
                {
                    result = (int)lsuit.CompareCard.Compare(rsuit.CompareCard);
                    if (result == 0)
                    {
                        return lhm.GetCompareValue() - rhm.GetCompareValue();
                    }
                    return result;
                }
                return result;
            });
            CardListVo c = ret[ret.Count - 1];
            ret.Clear();
            ret.Add(c);  
        }
        return ret;
    }
    /// <summary>
    /// Every pair whose higher card beats the compare pair, without repeats: within a rank sorted
    /// by SortInvertedOrder, each leading card that beats the compare card is paired with every
    /// card after it. E.g. a rank held as a, b, c with no compare gives a-b, a-c and b-c; with a
    /// compare card between a and b, only a-b and a-c.
    /// </summary>
    private static List<CardListVo> GetAllCardSuit_Pair(List<CardVo> myCards, B2CardSuit suitCompareCard)
    {
        List<CardListVo> ret = new List<CardListVo>();
        if (myCards.Count < 2)
        {
            return ret;
        }                
        if (suitCompareCard != null)
        {
            if (suitCompareCard.Rule != enB2Rule.Pair)
            {
                return ret;
            }
        }
        Dictionary<enCardNum, List<CardVo>> cardsDict = CardUtil.GetCardNumDict(myCards);
        foreach (KeyValuePair<enCardNum, List<CardVo>> kv in cardsDict)
        {
            List<CardVo> cards = kv.Value;
            if (cards.Count <= 1)
                continue;
            if (suitCompareCard != null)
            {
                // Ranks below the compare rank are skipped; an equal rank goes on to the
                // card-level check.
                if (CardRule.CompareCardNum(kv.Key, suitCompareCard.CompareCard.Num) == enCardCompare.enLess)
                {
                    continue;
                }
            }
            cards.Sort(CardRule.SortInvertedOrder);
            //小于compare的直接移除
            List<CardVo> removeCards = new List<CardVo>();
            foreach (CardVo card in cards)
            {
                if (suitCompareCard != null)
                {
                    if (card.Compare(suitCompareCard.CompareCard) != enCardCompare.enGreater)
                    {
                        // Stops at the first card that does not beat the compare card, so only the
                        // leading run of the sorted group can be a pair's higher card.
                        break;
                    }
                }
                removeCards.Add(card);
            }
            for (int i = 0; i < removeCards.Count; i++)
            {
                List<CardVo> tmpList = new List<CardVo>(cards);
                // Dropping the earlier leading cards keeps a-b from coming back as b-a.
                for (int j = 0; j < i; j++)
                {
                    tmpList.Remove(removeCards[j]);
                }
                CardVo biggestCard = removeCards[i];
                tmpList.Remove(biggestCard);
                foreach (CardVo otherCard in tmpList)
                {
                    List<CardVo> list = new List<CardVo>();
                    list.Add(biggestCard);
                    list.Add(otherCard);
                    ret.Add(new CardListVo(list));
                }
            }
        }
        return ret;
    }
    /// <summary>
    /// One three per rank held at least three times, from the group's first three cards in
    /// GetCardNumDict order; against a compare suit it must be a three and the rank strictly
    /// higher.
    /// </summary>
    private static List<CardListVo> GetAllCardSuit_Three(List<CardVo> myCards, B2CardSuit suitCompareCard)
    {
        List<CardListVo> ret = new List<CardListVo>();
        if (myCards.Count < 3)
        {
            return ret;
        }
        Dictionary<enCardNum, List<CardVo>> cardsDict = CardUtil.GetCardNumDict(myCards);
        foreach (KeyValuePair<enCardNum, List<CardVo>> kv in cardsDict)
        {
            List<CardVo> cards = kv.Value;
            if (cards.Count <= 2)
                continue;
            if (suitCompareCard != null)
            {
                if (suitCompareCard.Rule != enB2Rule.Three)
                {
                    continue;
                }
                if (CardRule.CompareCardNum(kv.Key, suitCompareCard.CompareCard.Num) != enCardCompare.enGreater)
                {
                    continue;
                }
            }
            if (cards.Count >= 3)
            {
                List<CardVo> list = new List<CardVo>();
                for (int i = 0; i < 3; i++)
                {
                    list.Add(cards[i]);
                }
                ret.Add(new CardListVo(list));
            }
        }
        return ret;
    }
    /// <summary>
    /// Every three combined with every pair from the other cards. Against a lower rule any three
    /// qualifies, against a gourd the three's rank must be higher, and against a higher rule no
    /// gourd is produced.
    /// </summary>
    private static List<CardListVo> GetAllCardSuit_Gourd(List<CardVo> myCards, B2CardSuit suitCompareCard, bool onlyRule = false)
    {
        List<CardListVo> ret = new List<CardListVo>();
        if (myCards.Count < 5)
        {
            return ret;
        }
        List<CardListVo> three = new List<CardListVo>();
        if (suitCompareCard != null)
        {
            if (suitCompareCard.Rule < enB2Rule.Gourd)
            {
                three = GetAllCardSuit_Three(myCards, null);
            }
            else if (suitCompareCard.Rule == enB2Rule.Gourd)
            {
                // GetAllCardSuit_Three only accepts a compare suit whose Rule is Three, so Rule is
                // switched for the call and restored afterwards; the caller's suitCompareCard
                // object is changed in between.
                suitCompareCard.Rule = enB2Rule.Three;
                three = GetAllCardSuit_Three(myCards, suitCompareCard);
                suitCompareCard.Rule = enB2Rule.Gourd;
            }
        }
        else
        {
            three = GetAllCardSuit_Three(myCards, null);
        }
        foreach (CardListVo threeSuit in three)
        {
            List<CardVo> tmp = new List<CardVo>(myCards);
            CardUtil.RemoveCards(tmp, threeSuit);
            // Pairs come from the remaining cards with no comparison, including pairs split from a
            // second three or a four.
            List<CardListVo> pairs = GetAllCardSuit_Pair(tmp, null);
            foreach (CardListVo pair in pairs)
            {
                // Each pair is appended to a copy of the trips and saved as one five-card suit.
                List<CardVo> threeCards = new List<CardVo>(threeSuit.GetCards());
                foreach(CardVo card in pair.GetCards())
                {
                    threeCards.Add(card);
                }
                ret.Add(new CardListVo(threeCards));
            }
        }
        if (!onlyRule)
        {
            List<CardListVo> tmpSuits = GetAllCardSuit_FourWithSingle(myCards, suitCompareCard, false);
            AddSuitsToAllSuit(ret, tmpSuits);
            tmpSuits = GetAllCardSuit_StraightFlush(myCards, suitCompareCard);
            AddSuitsToAllSuit(ret, tmpSuits);
        }
        return ret;
    }
    /// <summary>
    /// For each rank held four or more times that beats the compare suit, one suit per possible
    /// kicker. A compare rule above FourWithSingle blocks all, an equal rule needs a strictly
    /// higher rank, a lower rule lets every four through.
    /// </summary>
    private static List<CardListVo> GetAllCardSuit_FourWithSingle(List<CardVo> myCards, B2CardSuit suitCompareCard, bool onlyRule = false)
    {
        List<CardListVo> ret = new List<CardListVo>();
        if (myCards.Count < 5)
        {
            return ret;
        }
        Dictionary<enCardNum, List<CardVo>> cardsDict = CardUtil.GetCardNumDict(myCards);
        foreach (KeyValuePair<enCardNum, List<CardVo>> kv in cardsDict)
        {
            List<CardVo> cards = kv.Value;
            if (cards.Count < 4)
                continue;
            if (suitCompareCard != null)
            {
                if (suitCompareCard.Rule > enB2Rule.FourWithSingle)
                {
                    continue;
                }
                if (suitCompareCard.Rule == enB2Rule.FourWithSingle)
                {
                    if (CardRule.CompareCardNum(kv.Key, suitCompareCard.CompareCard.Num) != enCardCompare.enGreater)
                    {
                        continue;
                    }
                }
            }
            List<CardVo> tmp = new List<CardVo>(myCards);
            CardUtil.RemoveCards(tmp, cards);
            // Kickers are all remaining singles, except when the next seat holds one card and
            // GetAllCardSuit_Single returns only one.
            List<CardListVo> others = GetAllCardSuit_Single(tmp, null);
            foreach (CardListVo other in others)
            {
                List<CardVo> list = new List<CardVo>(cards);
                list.Add(other.GetCards()[0]);
                ret.Add(new CardListVo(list));
            }
        }
        if (!onlyRule)
        {
            List<CardListVo> tmpSuits = GetAllCardSuit_StraightFlush(myCards, suitCompareCard);
            AddSuitsToAllSuit(ret, tmpSuits);
        }
        return ret;
    }
    /// <summary>
    /// Appends every suit; duplicates are kept.
    /// </summary>
    private static void AddSuitsToAllSuit(List<CardListVo> allSuit, List<CardListVo> suits)
    {
        foreach (CardListVo suit in suits)
        {
            allSuit.Add(suit);
        }
    }

    /// <summary>
    /// Classifies a suit against the remaining cards in cardsVessel and the other seats' card
    /// counts: enTop when nothing there can beat it, enBomb for fours with a single and straight
    /// flushes, and enNormal otherwise, including Flush and any rule not listed. Each rank group is
    /// judged only by its first card.
    /// </summary>
    public static enB2CardType CardType(enTableSite site, Dictionary<enCardNum, List<CardVo>> cardsVessel, CardListVo vo)
    {
        int nextPlayerHandCardCount = m_tableMgr.GetNextPlayer(site).GetHandCardCount();
        // maxCardCount is the largest hand among the next, face and front seats; if it is smaller
        // than the suit's size, nobody can answer and the suit is enTop.
        int fromPlayerHandCardCount = m_tableMgr.GetFacePlayer(site).GetHandCardCount();
        int insidePlayerHandCardCount = m_tableMgr.GetFrontPlayer(site).GetHandCardCount();
        int minCardCount = Mathf.Min(Mathf.Min(nextPlayerHandCardCount, fromPlayerHandCardCount), insidePlayerHandCardCount);
        int maxCardCount = Mathf.Max(Mathf.Max(nextPlayerHandCardCount, fromPlayerHandCardCount), insidePlayerHandCardCount);
        B2CardSuit suit = B2RuleUtil.GetCardSuit(vo);
        switch (suit.Rule)
        {
            case enB2Rule.Single:
                foreach (KeyValuePair<enCardNum, List<CardVo>> kv in cardsVessel)
                {
                    List<CardVo> cards = kv.Value;
                    // A single is enNormal as soon as some rank's first remaining card compares
                    // greater than it.
                    CardVo biggest = cards[0];
                    if (biggest.Compare(suit.CompareCard) == enCardCompare.enGreater)
                    {
                        return enB2CardType.enNormal;
                    }
                }
                return enB2CardType.enTop;
            case enB2Rule.Pair:
                if (maxCardCount < 2)
                {
                    return enB2CardType.enTop;
                }
                foreach (KeyValuePair<enCardNum, List<CardVo>> kv in cardsVessel)
                {
                    List<CardVo> cards = kv.Value;
                    if (cards.Count < 2)
                        continue;
                    CardVo biggest = cards[0];
                    if (biggest.Compare(suit.CompareCard) == enCardCompare.enGreater)
                    {
                        return enB2CardType.enNormal;
                    }
                }
                return enB2CardType.enTop;
            case enB2Rule.Three:
                if (maxCardCount < 3)
                {
                    return enB2CardType.enTop;
                }
                foreach (KeyValuePair<enCardNum, List<CardVo>> kv in cardsVessel)
                {
                    List<CardVo> cards = kv.Value;
                    if (cards.Count < 3)
                        continue;
                    CardVo biggest = cards[0];
                    if (biggest.Compare(suit.CompareCard) == enCardCompare.enGreater)
                    {
                        return enB2CardType.enNormal;
                    }
                }
                return enB2CardType.enTop;
            case enB2Rule.Gourd:
                // For a gourd, a rank with at least three remaining cards and a greater first card
                // is enough; no pair is looked for.
                if (maxCardCount < 5)
                {
                    return enB2CardType.enTop;
                }
                foreach (KeyValuePair<enCardNum, List<CardVo>> kv in cardsVessel)
                {
                    List<CardVo> cards = kv.Value;
                    if (cards.Count < 3)
                        continue;
                    CardVo biggest = cards[0];
                    if (biggest.Compare(suit.CompareCard) == enCardCompare.enGreater)
                    {
                        return enB2CardType.enNormal;
                    }
                }
                return enB2CardType.enTop;
            case enB2Rule.Straight:
                if (maxCardCount < 5)
                {
                    return enB2CardType.enTop;
                }
                List<CardVo> list = new List<CardVo>();
                foreach (KeyValuePair<enCardNum, List<CardVo>> kv in cardsVessel)
                {
                    foreach (CardVo vvo in kv.Value)
                    {
                        list.Add(vvo);
                    }

                }
                // With 26 or more remaining cards the straight counts as enNormal without a
                // search; below that GetOneCardSuit_Straight looks for a straight among them, not
                // of one color, that beats the compare card.
                if (list.Count >= 26)
                {
                    return enB2CardType.enNormal;
                }
                CardListVo vvvo = GetOneCardSuit_Straight(list, suit.CompareCard, 5);
                if (vvvo == null)
                {
                    return enB2CardType.enTop;
                }
                return enB2CardType.enNormal;
            case enB2Rule.FourWithSingle:
                return enB2CardType.enBomb;
            case enB2Rule.StraightFlush:
                return enB2CardType.enBomb;
            default:
                return enB2CardType.enNormal;
        }
    }
    /// <summary>
    /// Encodes a card list as one number for comparing suits of the same rule. Sorts cardList in
    /// place with SortInvertedOrder, then adds each rank's enum value (plus 13 for A and 2) times
    /// N^(C + count - i), where N = CardUtil.NumArray.Length and C = CardUtil.ColorArray.Length.
    /// Color is added as the first card's value, or with onlyBigCard false, every card's at a
    /// decimal place.
    /// </summary>
    public static long CalcSummation(List<CardVo> cardList, bool onlyBigCard = true)
    {
        long sum = 0;
        cardList.Sort(CardRule.SortInvertedOrder);
        for (int i = 0; i < cardList.Count; i++)
        {
            enCardColor color = cardList[i].Color;
            enCardNum num = cardList[i].Num;
            long numInt = (long)num;
            long colorInt = (long)color;
            if (num == enCardNum.enA || num == enCardNum.en2)
            {
                numInt += (long)13;
            }
            int numLength = CardUtil.NumArray.Length;
            int colorLength = CardUtil.ColorArray.Length;
            // Earlier cards in the sort get larger powers; for five cards the first rank is
            // weighted by N^(C+5) and the last by N^(C+1).
            sum += numInt * (long)Math.Pow((double)numLength, (double)(colorLength + cardList.Count - i));
            if (onlyBigCard)
            {
                // Only the first card's color is added, as a plain value beside the weighted
                // ranks.
                if (i == 0)
                {
                    sum += colorInt;
                }
            }
            else
            {
                // Card i's color is weighted by 10^(count - i - 1), e.g. the first of five cards
                // by 10000.
                sum += colorInt * (long)Math.Pow((double)10, (cardList.Count - i - 1));
            }
        }
        return sum;
    }
    /// <summary>
    /// Fills m_straight and m_card2straight on the first call only; later calls return at once.
    /// </summary>
    static private void InitStragiht()
    {
        if (m_Inited)
        {
            return;
        }
        m_Inited = true;
        // Each row is one five-rank straight, including A-2-3-4-5, 2-3-4-5-6 and 10 to A.
        enCardNum[,] arr = {
                                {enCardNum.enA,     enCardNum.en2,      enCardNum.en3,      enCardNum.en4,      enCardNum.en5},
                                {enCardNum.en2,     enCardNum.en3,      enCardNum.en4,      enCardNum.en5,      enCardNum.en6},
                                {enCardNum.en10,    enCardNum.enJ,      enCardNum.enQ,      enCardNum.enK,      enCardNum.enA}, 
                                {enCardNum.en9,     enCardNum.en10,     enCardNum.enJ,      enCardNum.enQ,      enCardNum.enK},
                                {enCardNum.en8,     enCardNum.en9,      enCardNum.en10,     enCardNum.enJ,      enCardNum.enQ},
                                {enCardNum.en7,     enCardNum.en8,      enCardNum.en9,      enCardNum.en10,     enCardNum.enJ},
                                {enCardNum.en6,     enCardNum.en7,      enCardNum.en8,      enCardNum.en9,      enCardNum.en10},
                                {enCardNum.en5,     enCardNum.en6,      enCardNum.en7,      enCardNum.en8,      enCardNum.en9},
                                {enCardNum.en4,     enCardNum.en5,      enCardNum.en6,      enCardNum.en7,      enCardNum.en8},
                                {enCardNum.en3,     enCardNum.en4,      enCardNum.en5,      enCardNum.en6,      enCardNum.en7}
                            };
        // brr[i] is row i's compare rank: A-2-3-4-5 and 2-3-4-5-6 both compare by the 2, and
        // 10-J-Q-K-A by the A.
        enCardNum[] brr = { enCardNum.en2, enCardNum.en2, enCardNum.enA, enCardNum.enK, enCardNum.enQ, enCardNum.enJ, enCardNum.en10, enCardNum.en9, enCardNum.en8, enCardNum.en7 };
        m_straight.Clear();
        int x = arr.GetLength(0);
        int y = arr.GetLength(1);
        for (int i = 0; i < x; i++)
        {
            // The row's first rank is its key; every row starts with a different rank, so Add
            // never meets a duplicate key.
            enCardNum key = arr[i, 0];
            enCardNum valueNum = brr[i];
            List<enCardNum> cards = new List<enCardNum>();
            StraightVo st = new StraightVo();
            for (int j = 0; j < y; j++)
            {
                enCardNum tmp = arr[i, j];
                cards.Add(tmp);
                // Each rank collects every row key that contains it, without repeats.
                if (m_card2straight.ContainsKey(tmp))
                {
                    if (!m_card2straight[tmp].Contains(key))
                        m_card2straight[tmp].Add(key);
                }
                else
                {
                    List<enCardNum> listTrait = new List<enCardNum>();
                    listTrait.Add(key);
                    m_card2straight.Add(tmp, listTrait);
                }
            }
            st.cardList = cards;
            st.compareNum = valueNum;
            m_straight.Add(key, st);
        }
    }
}
