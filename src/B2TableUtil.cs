/*
 * Helpers for a four-seat Big Two table, plus the small PureMVC commands, mediators, views and
 * data classes the table screen uses. B2TableUtil maps seat IDs to on-screen positions and back.
 * It runs the turn clock and spawns pass, win and round-win effects, some after a DOTween delay.
 * CreatePlayCardsItem classifies a played hand, calls Sort, plays an alternating voice clip
 * through the shared SoundIndex, picks a prefab per hand type, then calls ShowCardFitting and
 * fills the prefab's card slots. ClassicTableView registers "COMMAND_B2_TABLE" in its constructor
 * and sends it from Awake, so ClassicTableViewCommand can wrap the view in a ClassicTableMediator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;
using TMPro;
/// <summary>
/// 大老二玩家位置规则
/// 
///        我
///        0
/// 下  1     3   上
///       2
///       对
/// 
/// </summary>

public class B2TableUtil
{
    /// <summary>
    /// Visual category that CreatePlayCardsItem picks from the hand's rule. enNormal hands are
    /// drawn by PlayCardsView. Every other value fills named card slots inside a special prefab.
    /// </summary>
    public enum enB2CardEffect
    {
        enNormal = 0,//正常牌效果
        enBig2 = 1,//大老二效果
        enTwo = 2,//对子效果
        enThree = 3,//三条
        enStraight = 4,//顺子
        enGourd = 5,//葫芦
        enFourWithSingle = 6,//铁支
        enStraightFlush = 7,//同花顺
        enFlush = 8,//同花
        StraightWith13 = 9,//一条龙
    }




    /// <summary>
    /// Shared by every call and every player. Each hand played with sound increments it, so
    /// consecutive hands alternate between PlayRoleEffectA (even) and PlayRoleEffectB (odd).
    /// </summary>
    public static int SoundIndex = 0;
    /// <summary>
    /// 按照座位获取对应的玩家位置
    /// eg：我座位为0，下家为1，其他可类推
    /// </summary>
    /// <param name="meSite"></param>
    /// <returns></returns>
    public static PlayerSite GetPlayerSite(int meSite)
    {
        // The PlayerSite constructor creates all four SiteInfo objects, so their fields can be
        // assigned straight away.
        PlayerSite playerSite = new PlayerSite();
        playerSite.me.id = meSite;
        playerSite.me.site = enTableSite.Me;

        // Seat IDs cycle through 1..4, and a value of 5 wraps back to 1. Example: meSite 3 gives
        // next 4, face 1, front 2; meSite 4 gives next 1, face 2, front 3.
        playerSite.next.id = playerSite.me.id + 1 == 5 ? 1 : playerSite.me.id + 1;
        playerSite.next.site = enTableSite.Next;

        playerSite.face.id = playerSite.next.id + 1 == 5 ? 1 : playerSite.next.id + 1;
        playerSite.face.site = enTableSite.Face;

        playerSite.front.id = playerSite.face.id + 1 == 5 ? 1 : playerSite.face.id + 1;
        playerSite.front.site = enTableSite.Front;


        return playerSite;
    }

    /// <summary>
    /// Reverse of GetPlayerSite for one position. None, or any other value, falls through to 0,
    /// which GetPlayerSite never assigns to next, face or front.
    /// </summary>
    public static int GetPlayerIdBySite(PlayerSite site, enTableSite tablesite)
    {
        switch (tablesite)
        {
            case enTableSite.Me:
                return site.me.id;
            case enTableSite.Next:
                return site.next.id;
            case enTableSite.Front:
                return site.front.id;
            case enTableSite.Face:
                return site.face.id;
            default:
                break;
        }
        return 0;
    }

    /// <summary>
    /// Checks me, next, face and front in that order, and the first match wins. An id that matches
    /// no seat is logged and yields None.
    /// </summary>
    public static enTableSite GetPlaySiteById(PlayerSite site, int id)
    {
        if (site.me.id == id)
        {
            return enTableSite.Me;
        }
        else if (site.next.id == id)
        {
            return enTableSite.Next;
        }
        else if (site.face.id == id)
        {
            return enTableSite.Face;
        }
        else if (site.front.id == id)
        {
            return enTableSite.Front;
        }
        Debug.LogFormat("can not find the site by id :{0}", id);
        return enTableSite.None;
    }
    /// <summary>
    /// 开始计时
    /// 最后3秒 开始响的声音112
    /// </summary>
    /// <param name="ClockGo">Clock go.</param>
    /// <param name="TimerHelper">Timer helper.</param>
    public static void StartClock(GameObject ClockGo, TimerHelper TimerHelper, int timeout, bool bSound)
    {
        if (ClockGo != null)
        {
            ClockGo.SetActive(true);

        }
        if (TimerHelper != null)
        {
            // Captured by the tick callback below, so the same Animator is switched to the "on"
            // state later.
            Animator anim = GoHelper.Get<Animator>(ClockGo.transform, "img_clock", false);
            if (anim != null)
            {
                anim.Play("eff_clock_off");
            }
            TextMeshProUGUI txt = TimerHelper.GetComponent<TextMeshProUGUI>();
            // Resets the colour, because the previous countdown may have left the text red in its
            // last seconds.
            txt.color = ColorHelper.HexToColor("503d0b");

            TimerHelper.SetFormatType(enTimerFormatType.Second_TextMeshPro);
            TimerHelper.SetBegin(timeout, true);
            // Runs on every tick whose value is 3 or less, not only once. With bSound, sound 112
            // therefore repeats on each of those ticks, and the animation and colour are reapplied
            // each time.
            TimerHelper.SecondCallback = delegate (int time) {
                if (time <= 3)
                {
                    if (anim != null) anim.Play("eff_clock_on");
                    txt.color = ColorHelper.GetColor(enColor.Red);
                    if( bSound == true ) MgrHelper.Sound.PlayCommonEffect(112);
                }
            };
            // When the countdown ends, the clock hides itself without any call to EndClock.
            TimerHelper.OverCallback = delegate () {
                ClockGo.SetActive(false);
            };

        }
    }
    /// <summary>
    /// 结束计时
    /// </summary>
    /// <param name="ClockGo"></param>
    /// <param name="TimerHelper"></param>
    public static void EndClock(GameObject ClockGo, TimerHelper TimerHelper)
    {
        if (TimerHelper != null)
        {
            // The timer is stopped first and its callbacks cleared, so a pending tick or
            // OverCallback from StartClock cannot recolour or hide the clock afterwards.
            TimerHelper.SetBegin(0, false);
            TimerHelper.OverCallback = null;
            TimerHelper.SecondCallback = null;
        }
        if (ClockGo != null)
        {
            ClockGo.SetActive(false);
        }
    }
    /// <summary>
    /// 显示Pass特效
    /// </summary>
    /// <param name="parent"></param>
    public static void DoPass(Transform parent)
    {
        // Removes whatever was under the parent before, so only one pass mark is shown per seat.
        GoHelper.ClearChild(parent);
        GameObject go = PathUtil.GetGameUIGo("eff_pass");
        if (go != null)
        {
            go.SetActive(true);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }

    }
    /// <summary>
    /// 显示Win
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="delay"></param>
    /// <param name="durtion"></param>
    public static void ShowWin(Transform parent, float delay, float durtion)
    {
        // An empty sequence with a prepended interval acts as a delay timer. The effect is spawned
        // only in OnComplete, after delay seconds. The sequence is not returned, so callers cannot
        // cancel it.
        Sequence s = DOTween.Sequence();
        s.PrependInterval(delay);
        s.OnComplete(delegate () {
            GameObject go = PathUtil.GetGameUIGo("eff_win");
            go.transform.SetParent(parent, false);
            go.transform.localPosition = Vector3.zero;
        });
    }
    /// <summary>
    /// 显示MyWin
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="delay"></param>
    /// <param name="winningStreak"></param>
    public static void ShowMyWin(Transform parent, float delay, int winningStreak)
    {
        Sequence s = DOTween.Sequence();
        s.PrependInterval(delay);
        s.OnComplete(delegate () {
            GameObject go = PathUtil.GetGameUIGo("eff_win_me");
            go.transform.SetParent(parent, false);
            go.transform.localPosition = Vector3.zero;

            // The win effect is still shown when the streak badge child is missing; only the badge
            // handling is skipped.
            Transform continuous = GoHelper.Get<Transform>(go.transform, "img_bg_continuous", false);

            if( continuous == null )
            {
                return;
            }
            string spriteName = string.Empty;
            // Only streaks of 2, 3 and 4 get a number sprite. Any other value, including 1 or 5
            // and above, hides the badge. Example: winningStreak 3 selects "pk_win_3".
            if( winningStreak == 2)
            {
                spriteName = "pk_win_2";
            }else if ( winningStreak == 3)
            {
                spriteName = "pk_win_3";
            }else if ( winningStreak == 4)
            {
                spriteName = "pk_win_4";
            }
            if( spriteName == string.Empty)
            {
                continuous.gameObject.SetActive(false);
            }else
            {
                Image imgNum = GoHelper.Get<Image>(continuous, "img_num", false);
                if( imgNum != null)
                {
                    imgNum.sprite = AtlasUtil.GetCommonImage(spriteName);
                }

            }

        });
    }
    /// <summary>
    /// 显示回合胜利
    /// </summary>
    /// <param name="parent"></param>
    public static void ShowRoundWin(Transform parent)
    {
        // Unlike ShowWin, this effect is spawned immediately, with no delay.
        GameObject go = PathUtil.GetGameUIGo("eff_round_win");
        go.transform.SetParent(parent, false);
        go.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// 显示回合胜利头像
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="delay"></param>
    public static void ShowRoundWinAvatar(Transform parent, float delay)
    {
        Sequence s = DOTween.Sequence();
        s.PrependInterval(delay);
        s.OnComplete(delegate () {
            GameObject win = PathUtil.GetParticleItem("Par_FaviconWinner");
            win.transform.SetParent(parent, false);
            win.transform.localPosition = Vector3.zero;
        });
    }


    /// <summary>
    /// 清空当前出牌显示列表
    /// </summary>
    /// <param name="list"></param>
    public static void ClearPlayCards(Transform list)
    {
        Transform target = list;
        // Stops any running scale tween on the list without completing it, so repeated calls
        // restart from a known state.
        target.DOKill(false);
        // Despite the name, no children are removed; the list gets a pop-in scale. From 1.8 the
        // relative tween adds (1-1.8, 1-1.8, 0) = (-0.8, -0.8, 0) over 0.35s, ending at scale (1,
        // 1, 1).
        target.localScale =  new Vector3(1.8f, 1.8f, 1f);
        Vector3 increment = Vector3.one - target.localScale;
        target.DOScale(increment, 0.35f).SetRelative().SetEase(Ease.InOutQuint);
    }
    /// <summary>
    /// 左上角牌背
    /// </summary>
    /// <param name="list"></param>
    /// <param name="vo"></param>
    public static void CreateMiniCardItem(Transform list, CardVo vo)
    {
        GameObject item = PathUtil.GetGameUIGo("item_play_card");
        // SetParent keeps world-space values here, so the scale is reset to one right after
        // reparenting.
        item.transform.SetParent(list);
        item.transform.localScale = Vector3.one;
        item.name = CardViewUtil.GetCardName(vo);
        HandCardItemView miniCard = item.AddComponent<HandCardItemView>();
        miniCard.CardVo = vo;
        miniCard.InitData();
    }

    /// <summary>
    /// 牌桌上出的牌
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="vo"></param>
    public static void CreatePlayCardsItem(Player player, Transform parent, CardListVo vo, bool playSound = true, bool playEff = true)
    {
        // Reads the player's cardFitting from CommonTableProxy, and assumes the proxy has an entry
        // for this uid. The steps run in order: classify the hand, sort it, play the voice,
        // instantiate the prefab, apply fitting effects, pick the animation, position it, then
        // fill the card views.
        CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        TablePlayerInfo tablePlayerInfo =  proxy.GetPlayerInfoByUid( player.UserInfo.uid);
        int role = player.UserInfo.role;
        int cardFitting = tablePlayerInfo.cardFitting;
        enB2CardEffect effect = enB2CardEffect.enNormal;
        string assetName = "special_card_normal";
        B2CardSuit suit = B2RuleUtil.GetCardSuit(vo);
        List<CardVo> cards = vo.GetCards();

        int audioTypeTrio = -1; 
        int audioTypeOnpair = -1;


        //排序
        cards = Sort(suit, cards);
        switch (suit.Rule)
        {
            case enB2Rule.Single:
                // Only a single that compares equal to B2AIUtil.MaxCard gets the big-two effect
                // and clip 20. Other singles use their card number as the clip id.
                if (suit.CompareCard.Compare(B2AIUtil.MaxCard) == 0)
                {
                    effect = enB2CardEffect.enBig2;
                    assetName = "special_card_bigtwo";
                    audioTypeTrio = 20;
                }
                else
                {
                    effect = enB2CardEffect.enNormal;
                    assetName = "special_card_normal";
                    audioTypeTrio = (int)suit.CompareCard.Num;
                }
                break;

            case enB2Rule.Pair://对子特效
                effect = enB2CardEffect.enTwo;
                assetName = "item_poker_twocard";
                audioTypeTrio = 14;
                // Pairs are the only hand that sets audioTypeOnpair. The sound step below passes
                // audioTypeTrio in both branches, so a pair plays clip 14.
                audioTypeOnpair = (int)suit.CompareCard.Num;
                break;

            case enB2Rule.Three:
                effect = enB2CardEffect.enThree;
                assetName = "special_card_three";
                audioTypeTrio = 15;
                break;
            case enB2Rule.Straight:
                effect = enB2CardEffect.enStraight;
                assetName = "special_card_Straight";
                audioTypeTrio = 16;
                break;
            case enB2Rule.Gourd:
                effect = enB2CardEffect.enGourd;
                assetName = "special_card_FullHouse";
                audioTypeTrio = 17;
                break;
            case enB2Rule.FourWithSingle:
                effect = enB2CardEffect.enFourWithSingle;
                assetName = "special_card_FourOfAKind";
                audioTypeTrio = 18;
                break;
            case enB2Rule.StraightFlush:
                effect = enB2CardEffect.enStraightFlush;
                assetName = "special_card_Flush";
                audioTypeTrio = 19;
                break;
            case enB2Rule.StraightWith13:
                effect = enB2CardEffect.StraightWith13;
                assetName = "special_card_AllCard";
                audioTypeTrio = 26;
                break;
            case enB2Rule.Flush:
                effect = enB2CardEffect.enFlush;
                assetName = "special_card_SameColor";
                audioTypeTrio = 25;
                break;
            // Unrecognised rules keep audioTypeTrio at -1, and that value is still passed to the
            // sound player when playSound is true.
            default:
                effect = enB2CardEffect.enNormal;
                assetName = "special_card_normal";
                break;

        }
        if (playSound == true)
        {
            //播声音
            if (SoundIndex % 2 == 0)
            {
                if (audioTypeOnpair != -1)
                {
                    MgrHelper.Sound.PlayRoleEffectA(role, audioTypeTrio);
                }
                else
                {
                    MgrHelper.Sound.PlayRoleEffectA(role, audioTypeTrio);
                }
            }
            else
            {
                if (audioTypeOnpair != -1)
                {
                    MgrHelper.Sound.PlayRoleEffectB(role, audioTypeTrio);
                }
                else
                {
                    MgrHelper.Sound.PlayRoleEffectB(role, audioTypeTrio);
                }
            }
            SoundIndex++;
        }

        GameObject where = PathUtil.GetGameUIGo(assetName);
        // A missing prefab is logged and ends the method. The voice has already played by then.
        if (where == null)
        {
            Debug.LogFormat("lost {0}", assetName);
            return;
        }
        where.transform.SetParent(parent, false);
        where.transform.localScale = Vector3.one;

        where.SetActive(true);

        // Shows the fitting effect on the freshly created prefab before its animation starts.
        ShowCardFitting( where , cardFitting);
        Animator anim = where.GetComponent<Animator>();
        if( anim != null)
        {
            if (playEff == true)
            {
                // Any single, not only the big two, plays the bigtwo animation. Straight flush and
                // four of a kind share one animation, and flush, three and full house share
                // another. Pair, straight and one-dragon start no animation when playEff is true.
                if ( suit.Rule == enB2Rule.Single)
                {
                    anim.Play("Anim_specoa_card_bigtwo");
                }
                else if (suit.Rule == enB2Rule.StraightFlush || suit.Rule == enB2Rule.FourWithSingle)
                {
                    anim.Play("Anim_special_card_Flush ");
                }
                else if (suit.Rule == enB2Rule.Flush || suit.Rule == enB2Rule.Three || suit.Rule == enB2Rule.Gourd)
                {
                    anim.Play("Anim_special_card_Straight");
                }
            }
            else
            {
                anim.Play("Anim_special_card_off");
            }
        }

        // One-dragon hands keep the prefab's own local position; all other hands are centred on
        // the parent.
        if (suit.Rule == enB2Rule.StraightWith13)
        {

        }else
        {
            where.transform.localPosition = Vector3.zero;
        }

        // Only non-maximum singles and unrecognised rules reach PlayCardsView. A big-two single
        // takes the special path below and fills slot item_poker_card_1 from the five-slot list.
        if (effect == enB2CardEffect.enNormal) { //file normal effect
            PlayCardsView card = where.AddComponent<PlayCardsView>();
            card.Cards = vo;
            card.InitView();
        }
        else { //file special card effect
            List<string> path = new List<string>();
            // This is a separate if, not part of the chain below, so a pair gets card_1, card_2
            // followed by card_1..card_5. The loop reads only the first two entries, because a
            // pair has two cards.
            if (effect == enB2CardEffect.enTwo)
            {
                path.Add("item_poker_card_1");
                path.Add("item_poker_card_2");
            }
            if (effect == enB2CardEffect.enThree) //add three card path
            {
                // Three of a kind fills slots 2 to 4 of the prefab rather than 1 to 3.
                path.Add("item_poker_card_2");
                path.Add("item_poker_card_3");
                path.Add("item_poker_card_4");
            }
            else if (effect == enB2CardEffect.StraightWith13)
            {
                for (int i = 0; i < 13; i++)
                {
                    path.Add("item_poker_card_" + (1 + i));
                }
            }
            else { //add five card path
                for (int i = 0; i < 5; i++)
                {
                    path.Add("item_poker_card_" + (1 + i));
                }
            }
            // path[i] pairs the i-th sorted card with a named slot. The list needs at least
            // cards.Count entries, and each named child must exist, because obj is used without a
            // null check.
            for (int i = 0; i < cards.Count; i++)
            {
                Transform obj = GoHelper.Get<Transform>(where.transform, path[i], false);
                CardItemView card = obj.gameObject.AddComponent<CardItemView>();
                card.CardVo = cards[i];
                card.InitCardView();
            }
        }
    }

    /// <summary>
    /// 根据牌规则 排序
    /// </summary>
    /// <returns>The sort.</returns>
    /// <param name="cardListVo">Card list vo.</param>
    public static List<CardVo> Sort(CardListVo cardListVo)
    {
        // Classifies the hand first, because the sort order depends on the rule.
        B2CardSuit suit = B2RuleUtil.GetCardSuit(cardListVo); 
        return Sort(suit, cardListVo.GetCards());
    }

    public static List<CardVo> Sort(List<CardVo> cardlist)
    {
        // Wraps the list in a new CardListVo only so it can be classified; the same list is then
        // sorted.
        B2CardSuit suit = B2RuleUtil.GetCardSuit(new CardListVo(cardlist));
        return Sort(suit, cardlist);
    }
    
    public static List<CardVo> Sort(B2CardSuit suit, List<CardVo> cardlist)
    {
        // Pair, three and straight are sorted in place in the passed list. Single, flush,
        // one-dragon and any other rule return the list unchanged.
        switch (suit.Rule)
        {
            case enB2Rule.Single:
                break;
            case enB2Rule.Pair:
                cardlist.Sort(CardRule.SortOrder);
                break;
            case enB2Rule.Three:
                cardlist.Sort(CardRule.SortOrder);
                break;
            case enB2Rule.Straight:
                cardlist.Sort(delegate (CardVo lhm, CardVo rhm)
                {
                    // When the hand's compare card is an ace, aces get +50 so they sort after
                    // every other number. Example: 10, J, Q, K, A puts A last. Otherwise cards
                    // sort by their raw enCardNum values.
                    if(suit.CompareCard.Num == enCardNum.enA)
                    {
                        int lhmvalue = (int)lhm.Num;
                        if (lhm.Num == enCardNum.enA) lhmvalue += 50;
                        int rhmvalue = (int)rhm.Num;
                        if (rhm.Num == enCardNum.enA) rhmvalue += 50;

                        return lhmvalue - rhmvalue ;
                    }
                    return (int)lhm.Num - (int)rhm.Num;
                });
                break;
            case enB2Rule.Gourd:
                // Works on a copy for grouping. The group of three, sorted with SortInvertedOrder,
                // becomes the result, and the remaining cards are appended after it. So a full
                // house comes back as the triple then the pair, in a list object other than the
                // one passed in.
                List<CardVo> templist = new List<CardVo>(cardlist);
                Dictionary<enCardNum, List<CardVo>> notGrouplist = CardUtil.GetCardNumDict(templist);

                foreach (KeyValuePair<enCardNum, List<CardVo>> kv in notGrouplist)
                {
                    if (kv.Value.Count == 3)
                    {
                        kv.Value.Sort(CardRule.SortInvertedOrder) ;
                        cardlist = kv.Value;
                        CardUtil.RemoveCards(templist, kv.Value);
                        CardUtil.AddCards(cardlist, templist);
                    }
                }
                break;
            case enB2Rule.FourWithSingle:
                // Same pattern as the full house: the four matching cards come first, in inverted
                // order, followed by the remaining single.
                List<CardVo> Glist = new List<CardVo>(cardlist);
                Dictionary<enCardNum, List<CardVo>> Ghasgrouplist = CardUtil.GetCardNumDict(Glist);

                foreach (KeyValuePair<enCardNum, List<CardVo>> kv in Ghasgrouplist)
                {
                    if (kv.Value.Count == 4)
                    {
                        kv.Value.Sort(CardRule.SortInvertedOrder);
                        cardlist = kv.Value;
                        CardUtil.RemoveCards(Glist, kv.Value);
                        CardUtil.AddCards(cardlist, Glist);
                    }
                }
                break;
            case enB2Rule.StraightFlush:
                // Same ace-high ordering as the plain straight, applied to straight flushes.
                cardlist.Sort(delegate (CardVo lhm, CardVo rhm)
                {
                    if (suit.CompareCard.Num == enCardNum.enA)
                    {
                        int lhmvalue = (int)lhm.Num;
                        if (lhm.Num == enCardNum.enA) lhmvalue += 50;
                        int rhmvalue = (int)rhm.Num;
                        if (rhm.Num == enCardNum.enA) rhmvalue += 50;
                        
                        return lhmvalue - rhmvalue ;
                    }
                    return (int)lhm.Num - (int)rhm.Num;
                });
                break;
            default:
                break;

        }
        return cardlist;
    }



    /// <summary>
    /// 适应矩形
    /// </summary>
    /// <param name="dest"></param>
    /// <param name="src"></param>
    public static void AdaptiveRect( Transform dest, Transform src)
    {
        //有效值判断
        if( dest == null)
        {
            return;
        }
        // dest is assumed to have a RectTransform. A null src collapses dest to zero sizeDelta and
        // leaves its position as it was.
        RectTransform destRect = dest.GetComponent<RectTransform>();
        //可以为空
        if(src == null)
        {
            destRect.sizeDelta = new Vector2(0f, 0f);
            return;
        }
        // Copies world position and sizeDelta. sizeDelta only gives the same on-screen size when
        // both rects use the same anchor setup.
        destRect.position = src.position;
        RectTransform srcRect = src.GetComponent<RectTransform>();
        destRect.sizeDelta = srcRect.sizeDelta;
    }
    /// <summary>
    /// 提示按钮
    /// </summary>

    public static void SetActiveTipsCtrlBtnState( CardListVo cards, Transform btn)
    {
        //处理提示按钮
        if( btn == null)
        {
            return;
        }
        // A null or empty hint list hides the button; any hint shows it.
        if ( cards == null || cards.Empty() == true)
        {
            SetActiveTipsCtrlBtnState(false, btn);
        }
            
        else
        {
            SetActiveTipsCtrlBtnState(true, btn);
        }
    }
    public static void SetActiveTipsCtrlBtnState(bool state, Transform cardTips)
    {
        if (cardTips == null)
        {
            return;
        }

        // Null-safe wrapper that toggles the button's GameObject.
        cardTips.gameObject.SetActive(state);
    }

    public static void HaveBig2(Text resultCards,AllMovePlayer player)
    {
        // The multiplier shown is twice the number of unplayed twos. Example: 3 twos gives count 3
        // and x6. With no twos the label is cleared.
        int count = Get2Count(player);
        if ( count > 0)
        {
            string text = string.Format("{0}張老二未出 x{1} 倍", count, count * 2);
            resultCards.text = text;
        }
        else {
            resultCards.text = string.Empty;
        }
    }

    public static void SetResultCoin(Text resultCoin, int coinChange)
    {
        string strCoin = coinChange.ToString();

        // A negative number already carries its minus sign from ToString and is drawn with the
        // gray material. Zero and positive values reset the material to null, and only positive
        // values get a leading "+". Example: -150 gives "-150" in gray, 200 gives "+200".
        if (coinChange < 0)
        {
            resultCoin.text = string.Format("{0}", strCoin);
            resultCoin.material = PathUtil.GetGrayMaterial();
        }
        else if (coinChange == 0)
        {
            resultCoin.text = "0";
            resultCoin.material = null;
        }
        else
        {
            resultCoin.text = string.Format("+{0}", strCoin);
            resultCoin.material = null;
        }

    }


    private static int Get2Count(AllMovePlayer player)
    {
        int count = 0;
        // Converts the player's raw card messages through CommonTableProxy.Msg2Card, then counts
        // the cards whose number is en2.
        foreach (var v in CommonTableProxy.Msg2Card(player.cards))
        {
            if (v.Num == enCardNum.en2)
            {
                count++;
            }
        }
        return count;

    }

    public static bool IsWin(AllMovePlayer player)
    {
        // Only the exact string "win" counts as a win; any other result value returns false.
        if (player.result.result == "win")
        {
            return true;
        }
        return false;
    }

    public static bool IsEmptyCards(AllMovePlayer player)
    {
        return player.cards.Count <= 0;
    }

    public static LanguageVo GetGiftName(int id)
    {
        return GiftCfg.GetGiftName(id);
    }
    public static string GetGiftIcon(int id)
    {
        return GiftCfg.GetGiftIcon(id);
    }

    /// <summary>
    /// 获取桌子当前状态
    /// </summary>
    /// <param name="strState"></param>
    /// <returns></returns>
    public static enTableState GetTabelState(string strState)
    {
        enTableState state = enTableState.None;
        // Maps server state strings to enTableState. "end" becomes ResultEnd, and any unknown
        // string leaves None.
        switch (strState)
        {
            case "queueing":
                state = enTableState.Queueing;
                break;
            case "waiting":
                state = enTableState.Waiting;
                break;
            case "start":
                state = enTableState.Start;
                break;
            case "request_move":
                state = enTableState.RequestMove;
                break;
            case "end":
                state = enTableState.ResultEnd;
                break;
            default:
                break;

        }
        return state;
    }

    private  static void ShowCardFitting( GameObject parent, int cardFitting)
    {
        if( parent == null)
        {
            return;
        }
        Transform obj = GoHelper.Get<Transform>(parent.transform, "anim_vip_poker_fx", false);
        if (obj == null)
        {
            return;
        }
        // Only indices 0..3 are filled and read; the fifth array element is never assigned.
        Transform[] roots = new Transform[5];
        roots[0] = GoHelper.Find<Transform>(obj, "poker_fx_ice");
        roots[1] = GoHelper.Find<Transform>(obj, "poker_fx_fire");
        roots[2] = GoHelper.Find<Transform>(obj, "poker_fx_light");
        roots[3] = GoHelper.Find<Transform>(obj, "poker_fx_lightning");

        // The green effect is always hidden, and it is expected to exist because del is used
        // without a null check.
        Transform del = GoHelper.Find<Transform>(obj, "poker_fx_green");
        del.gameObject.SetActive(false);

        for ( int i = 0; i < 4; i++)
        {
            if( roots[i] != null)
            {
                // cardFitting 1..4 selects ice, fire, light or lightning respectively and hides
                // the other three. Any other value, such as 0, hides all four. Example:
                // cardFitting 2 shows only the fire effect.
                roots[i].gameObject.SetActive(i + 1 == cardFitting ? true : false);
            }
        }
        return;
    }

}
/// <summary>
/// 座位信息
/// 包括位置ID
/// 位置
/// </summary>
public class SiteInfo
{
    public int id { get; set; }
    public enTableSite site { get; set; }
}
/// <summary>
/// 玩家位置
/// 包括me next font face
/// </summary>
public class PlayerSite
{
    /// <summary>
    /// All four positions are allocated up front, so GetPlayerSite can set fields without null
    /// checks.
    /// </summary>
    public PlayerSite()
    {
        me = new SiteInfo();
        next = new SiteInfo();
        face = new SiteInfo();
        front = new SiteInfo();
    }
    public SiteInfo me { get; set; }
    public SiteInfo next { get; set; }
    public SiteInfo face { get; set; }
    public SiteInfo front { get; set; }

}
/// <summary>
/// Classic table view command.
/// </summary>

public class ClassicTableViewCommand : SimpleCommand, ICommand
{
    public ClassicTableViewCommand()
    {
    }

    public override void Execute(PureMVC.Interfaces.INotification noti)
    {
        // The notification body is the view that ClassicTableView.Awake sends with
        // "COMMAND_B2_TABLE". It is wrapped in a new mediator and registered under
        // ClassicTableMediator.NAME.
        ClassicTableView view = noti.Body as ClassicTableView;
        AppFacade.Instance.RegisterMediator(new ClassicTableMediator(view));
    }
}
/// <summary>
/// Classic table mediator.
/// </summary>

public class ClassicTableMediator : Mediator, IMediator
{
    public new const string NAME = "ClassicTableMediator";
    


    public ClassicTableMediator(ClassicTableView mainView) : base(NAME, mainView) { }

    private ClassicTableView View
    {
        get
        {
            return (ClassicTableView)ViewComponent;
        }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    /// <summary>
    /// The list is empty, so PureMVC routes no notifications to this mediator through its
    /// interests.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        return list;
    }


    public override void HandleNotification(INotification noti)
    {
        if (!View.isActive())
        {
            return;
        }

    }

}


public class ClassicTableRespondStatus: CommonStatusRespondStatus
{
    public ClassicTableRespondStatus()
    {

    }


}


public class EnemyInfo
{
    public int uid;
    public int enemyUid;

}

public class ClassicTableView : UIView
{
    
    /// <summary>
    /// The command is registered in the constructor, so it exists before Awake sends
    /// "COMMAND_B2_TABLE"; reversing this order would leave the notification unhandled.
    /// </summary>
    public ClassicTableView() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
    {
       
        UIPath = PathUtil.GetGameUIPath("UI_ClassicTable");


        AppFacade.Instance.RegisterCommand("COMMAND_B2_TABLE", typeof(ClassicTableViewCommand));
       
    }

    #region base

    public override void Awake(GameObject go) {
        base.Awake(go);

        BindWidgets();

        AppFacade.Instance.SendNotification("COMMAND_B2_TABLE", this);
    }

    public override void Active()
    {
        base.Active();


        // Expects CommonTableMediator to be registered already, through
        // CommonTableViewOpenCommand, because mediator is used without a null check.
        CommonTableMediator mediator = AppFacade.Instance.RetrieveMediator(CommonTableMediator.NAME) as CommonTableMediator;
        LanguageVo gambling = I18nCfg.GetI18n("txt_coin_cost_card");
        mediator.setBetDes(gambling);
    }

    public override void Refresh()
    {
        base.Refresh();

    }

    public override void Hide()
    {
        base.Hide();


    }
    #endregion




    private void BindWidgets()
    {
    }



    public override void OnkeyDownBack()
    {
    }
}

public class CommonTableViewOpenCommand : SimpleCommand, ICommand
{
    public CommonTableViewOpenCommand()
    {
    }

    public override void Execute(INotification noti)
    {
        // Creates and registers the shared CommonTableMediator that ClassicTableView.Active and
        // the close command look up by name.
        CommonTableView view = noti.Body as CommonTableView;
        AppFacade.Instance.RegisterMediator(new CommonTableMediator(view));
    }
}

public class CommonTableViewCloseCommand : SimpleCommand, ICommand
{
    public CommonTableViewCloseCommand()
    {
    }

    public override void Execute(INotification noti)
    {
        // OnDestory runs while the mediator is still registered, and only then is it removed. The
        // mediator must exist when this command fires.
        CommonTableMediator mediator = AppFacade.Instance.RetrieveMediator(CommonTableMediator.NAME) as CommonTableMediator;
        mediator.OnDestory();
        AppFacade.Instance.RemoveMediator(CommonTableMediator.NAME);
    }


}



public class ResultViewCommand : SimpleCommand, ICommand
{
    public ResultViewCommand()
    {
    }

    public override void Execute(INotification noti)
    {
        
        Debug.Log("-- ResultViewCommand");
        ResultView view = noti.Body as ResultView;
        AppFacade.Instance.RegisterMediator(new ResultMediator(view));
    }
}
/// <summary>
/// Destroy result view mediator command.
/// </summary>
public class ResultViewDestoryCommand : SimpleCommand, ICommand
{
    public ResultViewDestoryCommand()
    {
    }

    public override void Execute(INotification noti)
    {
        Debug.Log("-- ResultViewCommand");      
        // Removes the result mediator by name, undoing ResultViewCommand.
        AppFacade.Instance.RemoveMediator(ResultMediator.NAME);
    }
}



/// <summary>
/// Common table constant.
/// </summary>
public class CommonTableConst
{
   
    /// <summary>
    /// Robot levels: none, normal and high.
    /// </summary>
    public enum ROBOT_TYPE
    {
        Type_none = 0,
        Type_normal = 1,
        Type_high = 2,
    }

    //牌
    public  const string Pass = "pass";
    public  const string Single = "single";
    public  const string Pair = "pair";
    public  const string Three = "three_of_a_kind";
    public  const string Straight = "straight";
    public  const string Flush = "flush";
    public  const string Gourd = "full_house";
    public  const string FourWithSingle = "four_of_a_kind";
    public  const string StraightFlush = "straight_flush";
    public  const string OneDragon = "one_dragon";


}

public class GameBtnCtrl
{
    public bool play { get; set; }
    public bool pass { get; set; }

}
