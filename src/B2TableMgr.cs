/*
 * Keeps this game's table model on top of TableMgr: seat order, players and their hand cards, the
 * last non-empty hand played, and the table type. Player data comes from InitPlayerInfo and
 * AddPlayer, and plays arrive through OnPlayCards. InitHistory replays a stored log through the
 * same path, so FrontCards and FrontPlayer end up as they would after live play. SendJoin asks the
 * server to join, initialises the proxy that matches the room type and notifies the views; for a
 * table already in RequestMove state it also starts the game view.
 */
using System.Collections.Generic;

public class B2TableMgr : TableMgr
{
    /// <summary>
    /// Seats are listed in turn order starting from the local player; clearing first keeps repeated
    /// calls from adding duplicate entries.
    /// </summary>
    protected override void InitSiteOrder()
    {
        m_siteOrder.Clear();
        m_siteOrder.Add(enTableSite.Me);
        m_siteOrder.Add(enTableSite.Next);
        m_siteOrder.Add(enTableSite.Face);
        m_siteOrder.Add(enTableSite.Front);
    }

    public void InitPlayerInfo(MyTableInfo me, List<TablePlayerInfo> playerList)
    {
        var myPlayerId = me.player;
        // The seat mapping is derived from the local player's id before any player is placed,
        // because the seat lookups below depend on it.
        m_site = B2TableUtil.GetPlayerSite(myPlayerId);
        m_players.Clear();
        foreach (var entry in playerList)
        {
            Player p = new Player();
            p.PlayerId = entry.player;
            p.InitUserInfo(entry.profile);
            // Only the local player receives real cards from me.cards; every other player gets
            // just a card count.
            if (entry.player == m_site.me.id)
            {
                p.Site = enTableSite.Me;
                p.InitHandCards(CommonTableProxy.Msg2Card(me.cards));
            }
            else
            {
                p.Site = B2TableUtil.GetPlaySiteById(m_site, entry.player);
                p.InitHandCards(entry.cardCount);
            }
            m_players.Add(p);
        }
    }

    public void AddPlayer(int playerId, BriefUserInfoVo profile)
    {
        Player p = new Player();
        p.PlayerId = playerId;
        p.InitUserInfo(profile);
        p.Site = B2TableUtil.GetPlaySiteById(m_site, playerId);
        // A player who joins through this call starts with zero cards.
        p.InitHandCards(0);
        m_players.Add(p);
    }

    public void RemovePlayer(int playerId)
    {
        if (m_players != null)
        {
            foreach (var p in m_players)
            {
                if (p.PlayerId == playerId)
                {
                    // Breaking right after Remove stops the foreach before it moves on over the
                    // changed list, which List<T> would reject with an exception.
                    m_players.Remove(p);
                    break;
                }
            }
        }
    }


    public void OnPlayCards(enTableSite site, CardListVo cards)
    {
        Player controlPlayer = GetPlayer(site);
        if (controlPlayer == null) { return; }
        // The player who just acted waits, whether they played cards or passed.
        controlPlayer.State = enPlayerState.TableWait;
        // A null or empty hand is a pass: the hand to beat and its owner stay unchanged, but the
        // pass is still logged.
        if (cards != null && cards.GetCards().Count != 0)
        {
            FrontCards = cards;
            FrontPlayer = controlPlayer;
        }
        AddPlayCardsLog(controlPlayer, cards);
    }

    TableType m_tableType;
    public void SetTableType(TableType tableType)
    {
        m_tableType = tableType;
    }

    public TableType GetTableType()
    {
        return m_tableType;
    }


    private void Update()
    {
        base.Update();
    }

    public void InitHistory(List<PlayerCardSuit> logList)
    {
        if (logList == null)
        {
            return;
        }
        foreach (PlayerCardSuit suit in logList)
        {
            enTableSite site = GetPlayerSite((int)suit.player);
            CardListVo cards = null;
            // An entry with no meld or no card data is replayed as a pass, with null cards.
            if (suit.meld != null && suit.meld.cards != null)
            {
                List<CardVo> list = CommonTableProxy.Msg2Card(suit.meld.cards);
                cards = new CardListVo(list);
            }
            OnPlayCards(site, cards);
        }
    }



    public void SendJoin()
    {
        NetHelper.Instance.Send<JoinRes>("playerJoin", null,
             (JoinRes res) =>
             {
                 // Defaults used when the room type matches none of the branches below: a classic
                 // table and no state.
                 TableType tableType = TableType.ClassicsRoom;
                 enTableState roomState = enTableState.None;
                 // A failed join returns to the hall without notifying the views.
                 if (!res.result.success)
                 {
                     SceneUtil.LoadingGotoHall();
                     return;
                 }
                 if (res.result.roomType == "match_room")
                 {
                     ClassicTableProxy proxy = AppFacade.Instance.RetrieveProxy(ClassicTableProxy.NAME) as ClassicTableProxy;
                     // The status payload is parsed again from its string form into the status
                     // type for this kind of room.
                     ClassicTableRespondStatus status = JsonUtil.DeserializeJsonToObject<ClassicTableRespondStatus>(res.result.status.ToString());
                     roomState = B2TableUtil.GetTabelState(status.state);
                     proxy.OnInit(status);
                 }
                 else if (res.result.roomType == "custom_coin" || res.result.roomType == "custom_score")
                 {
                     tableType = TableType.PersonaRoom;
                     PersonalTableRespondStatus status = JsonUtil.DeserializeJsonToObject<PersonalTableRespondStatus>(res.result.status.ToString());
                     PersonalTableProxy proxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
                     roomState = B2TableUtil.GetTabelState(status.state);
                     proxy.OnInit(status);
                 }
                 else if (res.result.roomType == "cupRace_room")
                 {
                     // Cup races use the personal table status type and proxy, and differ only in
                     // their TableType.
                     tableType = TableType.CupRoom;
                     PersonalTableRespondStatus status = JsonUtil.DeserializeJsonToObject<PersonalTableRespondStatus>(res.result.status.ToString());
                     PersonalTableProxy proxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
                     roomState = B2TableUtil.GetTabelState(status.state);
                     proxy.OnInit(status);
                 }

                 // The views are told to continue joining, with the resolved table type, before
                 // any RequestMove handling.
                 AppFacade.Instance.SendNotification("VIEW_JOIN_GAME_CONTINUE", tableType);

                 // A table already in RequestMove state hides the invite and room-number controls
                 // and starts the game view. It also marks the local player as playing when the
                 // current turn belongs to them.
                 if (roomState == enTableState.RequestMove)
                 {
                     PersonalTableMediator pmediator = AppFacade.Instance.RetrieveMediator("PersonalTableMediator") as PersonalTableMediator;
                     if (pmediator != null)
                     {
                         pmediator.SetBtnInviteActive(false);
                         pmediator.SetRoomNumActive(false);
                     }
                     CommonTableMediator mediator = AppFacade.Instance.RetrieveMediator("CommonTableMediator") as CommonTableMediator;
                     mediator.GameStart();
                     CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
                     enTableSite site = MgrHelper.Table.GetPlayerSite(proxy.stateData.player);
                     if (site == enTableSite.Me)
                     {
                         Player meItem = MgrHelper.Table.GetPlayer(proxy.stateData.player);
                         meItem.State = enPlayerState.TablePlaying;
                     }
                 }
             });
    }
}
