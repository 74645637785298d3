using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 牌桌管理: the players by seat, the table state, the last play and who made it, the card log,
/// hints, and auto-play (托管) for the local player. B2TableMgr fills the players.
/// </summary>
public abstract class TableMgr : MonoBehaviour
{
    /// <summary> 出牌顺序 </summary>
    protected List<enTableSite> m_siteOrder = new List<enTableSite>();

    protected PlayerSite m_site;

    protected List<Player> m_players = new List<Player>();

    private CardsStatisticsMgr m_cardsStatisticsMgr = new CardsStatisticsMgr();

    /// <summary> The seat asked to move, and the server time from which auto-play acts for it. </summary>
    private enTableSite m_reqSite = enTableSite.None;
    private int m_reqTime;

    /// <summary> 提示点击次数, and the hand type they were for (Pass: the plain hint). </summary>
    private int m_tipsClickCnt;
    private enB2Rule m_tipsRule;

    public enTableState State { get; set; }

    /// <summary> 最后出的牌 (a pass leaves it) </summary>
    public CardListVo FrontCards { get; set; }

    /// <summary> 最后出牌的玩家 </summary>
    public Player FrontPlayer { get; set; }

    public TableMgr()
    {
        InitSiteOrder();
        AIUtil.InitAI(new B2AIUtil(this));
    }

    protected abstract void InitSiteOrder();

    /// <summary>
    /// At the time OnReqMove gave, plays for the local player: the whole hand when it is one legal
    /// play, else the AI's choice if auto-play is on (null means pass).
    /// </summary>
    protected void Update()
    {
        if (m_reqSite != enTableSite.Me || TJTimeMgr.Instance.GetServerTime() < m_reqTime)
        {
            return;
        }
        Player me = GetPlayer(enTableSite.Me);
        if (me == null || me.State != enPlayerState.TablePlaying)
        {
            return;
        }
        CardListVo cards;
        if (IsLastOneSuitValid(me))
        {
            cards = new CardListVo(new List<CardVo>(me.HandCard));
        }
        else if (GameCacheData.IsOpenAutoPlay)
        {
            bool isNextOnlyOne = GetNextPlayer(enTableSite.Me).GetHandCardCount() == 1;
            cards = AIUtil.GetBestCardSuit(me, me.HandCard, FrontPlayer, FrontCards, GameCacheData.IsUseHighLevelAI, isNextOnlyOne);
        }
        else
        {
            return;
        }
        m_reqSite = enTableSite.None;
        enPlayOperationType type = cards == null ? enPlayOperationType.Pass : enPlayOperationType.Play;
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_SEND_MOVE_REQ",
            new KeyValuePair<enPlayOperationType, List<CardVo>>(type, cards == null ? null : cards.GetCards()));
    }

    public Player GetPlayer(enTableSite site)
    {
        foreach (Player p in m_players)
        {
            if (p.Site == site)
            {
                return p;
            }
        }
        return null;
    }

    public Player GetPlayer(int playerId)
    {
        foreach (Player p in m_players)
        {
            if (p.PlayerId == playerId)
            {
                return p;
            }
        }
        return null;
    }

    public enTableSite GetPlayerSite(int playerId)
    {
        return B2TableUtil.GetPlaySiteById(m_site, playerId);
    }

    public int GetPlayerId(enTableSite site)
    {
        return B2TableUtil.GetPlayerIdBySite(m_site, site);
    }

    /// <summary> 下家 </summary>
    public Player GetNextPlayer(enTableSite site)
    {
        return GetPlayerAfter(site, 1);
    }

    /// <summary> 对家 </summary>
    public Player GetFacePlayer(enTableSite site)
    {
        return GetPlayerAfter(site, 2);
    }

    /// <summary> 上家 </summary>
    public Player GetFrontPlayer(enTableSite site)
    {
        return GetPlayerAfter(site, 3);
    }

    private Player GetPlayerAfter(enTableSite site, int step)
    {
        int index = m_siteOrder.IndexOf(site) + step;
        return GetPlayer(m_siteOrder[index % m_siteOrder.Count]);
    }

    public bool IsMine(Player player)
    {
        return player != null && player.Site == enTableSite.Me;
    }

    public CardsStatisticsMgr GetCardsStatisticsMgr()
    {
        return m_cardsStatisticsMgr;
    }

    protected void AddPlayCardsLog(Player player, CardListVo cards)
    {
        PlayerCardsLog log = new PlayerCardsLog();
        log.Player = player;
        log.Cards = cards;
        m_cardsStatisticsMgr.AddLog(log);
        AppFacade.Instance.SendNotification("VIEW_FUNC_PLAY_CARDS", log);
    }

    /// <summary>
    /// A new hand: no last play, a new card log, no pending auto-play.
    /// </summary>
    public void ResetTable()
    {
        FrontCards = null;
        FrontPlayer = null;
        m_cardsStatisticsMgr = new CardsStatisticsMgr();
        m_reqSite = enTableSite.None;
        ResetTipsClickCnt();
    }

    /// <summary>
    /// 孤注一掷: the player's whole hand is one legal play now.
    /// </summary>
    public bool IsLastOneSuitValid(Player player)
    {
        if (player == null || player.HandCard == null || player.HandCard.Count == 0)
        {
            return false;
        }
        List<CardVo> cards = new List<CardVo>(player.HandCard);
        return CardRule.IsValidCards(player, cards, FrontPlayer, FrontCards).Valid;
    }

    /// <summary>
    /// The server asks site to move; time is the server time from which auto-play may act.
    /// </summary>
    public void OnReqMove(enTableSite site, int time)
    {
        Player player = GetPlayer(site);
        if (player != null)
        {
            player.State = enPlayerState.TablePlaying;
        }
        m_reqSite = site;
        m_reqTime = time;
        ResetTipsClickCnt();
    }

    /// <summary>
    /// 提示: each click gives the next playable hand, weakest first; null means pass.
    /// </summary>
    public CardListVo OnClickCardsTips()
    {
        Player me = GetPlayer(enTableSite.Me);
        return NextTips(enB2Rule.Pass, B2AIUtil.GetAllTipsCardSuitByCard(me, me.HandCard, FrontPlayer, FrontCards));
    }

    /// <summary>
    /// 牌型按钮: each click gives the next playable hand of that type.
    /// </summary>
    public CardListVo OnClickCardsTips(enB2Rule rule)
    {
        Player me = GetPlayer(enTableSite.Me);
        return NextTips(rule, B2AIUtil.GetAllTipsCardSuit(rule, me, me.HandCard, FrontPlayer, FrontCards, true));
    }

    private CardListVo NextTips(enB2Rule rule, List<CardListVo> tips)
    {
        if (rule != m_tipsRule)
        {
            m_tipsRule = rule;
            m_tipsClickCnt = 0;
        }
        if (tips == null || tips.Count == 0)
        {
            return null;
        }
        CardListVo cards = tips[m_tipsClickCnt % tips.Count];
        m_tipsClickCnt++;
        return cards;
    }

    public void ResetTipsClickCnt()
    {
        m_tipsClickCnt = 0;
    }
}
