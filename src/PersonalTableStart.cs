/*
 * Holds private-room state and its network traffic: serializable request, reply and push types,
 * and a proxy that keeps round, room and host data, the uids invited to the room and the invites
 * received. The proxy's constructor fetches the shared CommonTableProxy and registers server push
 * handlers, so CommonTableProxy must be registered first. Pushes are deserialized and turned into
 * PureMVC notifications or direct mediator calls. Replies to requests sent through NetHelper are
 * handled in lambdas, which call OnInit and move the hall into the game. Seat and ready state live
 * in CommonTableProxy's player list, which this proxy reads and edits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using PureMVC.Patterns;
using PureMVC.Interfaces;
using Game;

/// <summary>
/// This extends the common status with round, host and room fields. It is the result of create and
/// enter replies and the status of a start reply, and OnInit copies it into the proxy.
/// </summary>
[Serializable]
public  class PersonalTableRespondStatus : CommonStatusRespondStatus
{
    public int curRound
    {
        get;
        set;
    }
    public int maxRound
    {
        get;
        set;
    }

    public int hostUid
    {
        get;
        set;
    }

    public int roomNum
    {
        get;
        set;
    }

    public string roomType
    {
        get;
        set;
    }
}

[Serializable]
public class RoomCreateReq
{
    public string roomType;
}

[Serializable]
public class RoomCreateRes
{
    public PersonalTableRespondStatus result;
}
[Serializable]
public class EnterReq
{
    public int uid;
    public int roomNum;
}

[Serializable]
public class EnterRes
{
    public PersonalTableRespondStatus result;
}

[Serializable]
public class RoomStartRes
{
    public PersonalTableRespondStatus status;
}


[Serializable]
public class ExitReq
{
}

[Serializable]
public class InviteReq
{
    public int uid;
    public int roomNum;
}

[Serializable]
public class InviteRes
{
    public bool result;
}

/// <summary>
/// This is the reply to a received invite, naming it by the inviteId taken from an InviteNotice.
/// </summary>
[Serializable]
public class InviteResponeReq
{
    public int inviteId
    {
        get;
        set;
    }

    public bool agree
    {
        get;
        set;
    }
}

[Serializable]
public class InviteResponseResult
{
    public int roomNum;
}
public class InviteResponseRes
{
    public InviteResponseResult result;
}

/// <summary>
/// The server pushes this when an invited player answers; KickReq also builds one locally with
/// agree false.
/// </summary>
[Serializable]
public class InviteResponeNotice
{
    public int uid;

    public bool agree
    {
        get;
        set;
    }
    public BriefUserInfoVo profile;
}

/// <summary>
/// This is an invite pushed from another player; AddInviteMessage keeps at most one of these per
/// uid.
/// </summary>
[Serializable]
public class InviteNotice
{
    public int inviteId;
    public int uid;
    public BriefUserInfoVo profile;
    public string roomType;
}

/// <summary>
/// player is a seat player id, which OnReadyNotice compares with the local player's id.
/// </summary>
[Serializable]
public class ReadyNotice
{
    public int player;

}

[Serializable]
public class KickReq
{
    public int uid;
    public int roomNum;
}

[Serializable]
public class KickRes
{
    public bool result;
}


public class PersonalTableProxy : Proxy, IProxy
{
    new public static string NAME = "PersonalTableProxy";

    public PersonalTableProxy() : base(NAME)
    {
        // The proxy is fetched only once; if CommonTableProxy is not registered yet, RetrieveProxy
        // returns null and every later call through this field throws.
        m_commonTableProxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        RegisterMessage();

    }
    #region 数据Property
    private CommonTableProxy m_commonTableProxy;
    /// <summary>
    /// Every OnInit resets this to false; otherwise it changes only through SetIsEndRoom.
    /// </summary>
    private bool isEndRoom = false;
    public int curRound
    {
        get;
        set;
    }

    public int maxRound
    {
        get;
        set;
    }

    public int roomNum
    {
        get;
        set;
    }

    public string roomType
    {
        get;
        set;
    }

    /// <summary>
    /// This is read only through GetHostUid, which can overwrite it with 0.
    /// </summary>
    int hostUid;

    /// <summary>
    /// Invites received, oldest first. The list is public, so code other than the helpers below can
    /// change it.
    /// </summary>
    public List<InviteNotice> InviteMessages = new List<InviteNotice>();
    #endregion

    #region 初始化数据
    // 私人房数据初始化
    public void OnInit(PersonalTableRespondStatus result)
    {
        // Shared table state is set up first and the private-room fields after it; the end flag is
        // cleared so a new room never starts out marked as ended.
        m_commonTableProxy.OnInit(result);
        curRound = result.curRound;
        maxRound = result.maxRound;
        hostUid = result.hostUid;
        roomNum = result.roomNum;
        roomType = result.roomType;
        SetIsEndRoom(false);
    }

    #endregion

    #region 網絡

    #region 注册网络消息

    private void RegisterMessage()
    {
        // Each server push name maps to one handler below, registered again every time a proxy is
        // constructed.
        NetHelper.Instance.Register("customRoomInvite_s", OnInviteNotice);
        NetHelper.Instance.Register("customRoomInviteResponse_s", OnInviteResponseNotice);
        NetHelper.Instance.Register("customRoomKick_s", OnKickNotice);
        NetHelper.Instance.Register("customRoomStart_s", OnStartNotice);
        NetHelper.Instance.Register("customRoomDissolve_s", OnDissolveNotice);
        NetHelper.Instance.Register("customRoomReady_s", OnReadyNotice);
    }

    /// <summary>
    /// Applies a gift push. It forwards the reply to the table view, then writes the sender's new
    /// coin balance and the receiver's new gift points into the cached players, sending one profile
    /// update keyed by player id for each match. A player who is both sender and receiver gets two
    /// updates, and the second carries the cached currency.
    /// </summary>
    void OnGift(NetMsg msg)
    {
        GameNotiGiftRes res = JsonUtil.DeserializeJsonToObject<GameNotiGiftRes>(msg.res.payload);
        AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_SEND_GIFT_RES, res);

        List<TablePlayerInfo> players = m_commonTableProxy.players;
        // players can be null before a table is set up, and then only the view notification goes
        // out.
        if (players != null)
        {
            foreach (TablePlayerInfo item in players)
            {
                if (item.player == res.fromPlayer)
                {
                    TablePlayerInfo playerInfo = new TablePlayerInfo();
                    playerInfo.profile = item.profile;
                    playerInfo.currency = res.fromPlayerCoin;
                    playerInfo.profile.coin = res.fromPlayerCoin;
                    item.profile.coin = res.fromPlayerCoin;
                    KeyValuePair<int, TablePlayerInfo> temp = new KeyValuePair<int, TablePlayerInfo>(item.player, playerInfo);
                    AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_UPDATE_USER_PROFILE, temp);
                }
                if (item.player == res.toPlayer)
                {
                    TablePlayerInfo playerInfo = new TablePlayerInfo();
                    playerInfo.currency = item.currency;
                    playerInfo.profile = item.profile;
                    playerInfo.profile.giftPoint = res.toPlayerGiftPoint;
                    item.profile.giftPoint = res.toPlayerGiftPoint;
                    KeyValuePair<int, TablePlayerInfo> temp = new KeyValuePair<int, TablePlayerInfo>(item.player, playerInfo);
                    AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_UPDATE_USER_PROFILE, temp);
                }
            }
        }
    }

    // 收到好友的邀请通知
    void OnInviteNotice(NetMsg msg)
    {
        InviteNotice notice = JsonUtil.DeserializeJsonToObject<InviteNotice>(msg.res.payload);
        // The invite is stored whatever the game state is, so one that arrives outside Hall or
        // Game stays in the list with no notification.
        AddInviteMessage(notice);
        // 分情況通知是否需要消息
        if (MgrHelper.Game.State == enGameState.Hall)
        {
            AppFacade.Instance.SendNotification(Hall.NotiConst.VIEW_HALL_INVITE_NOTICE);
        }

        else if (MgrHelper.Game.State == enGameState.Game)
        {
            // In game the table view is told with true; in the hall a hall notification without a
            // body is used instead.
            AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_INVITE_NOTICE, true);
        }
    }

    // 收到好友的邀请回复通知
    void OnInviteResponseNotice(NetMsg msg)
    {
        InviteResponeNotice res = JsonUtil.DeserializeJsonToObject<InviteResponeNotice>(msg.res.payload);
        // Any answer, agree or refuse, takes the uid out of the invited set, so IsInvited returns
        // false for it afterwards.
        DeleteUid(res.uid);
        AppFacade.Instance.SendNotification(NotiConst.VIEW_INVITE_MESSAGE_INVITE_RESPONSE_NOTICE, res);
    }

    // 收到被踢出的通知
    void OnKickNotice(NetMsg msg)
    {
        AppFacade.Instance.SendNotification(NotiConst.VIEW_PERSONAL_TABLE_KICK_NOTICE);
    }

    // 收到游戏开始的通知
    void OnStartNotice(NetMsg msg)
    {
        // The start notice goes out before the status is applied, so the room number is hidden
        // first. The reply is then loaded through OnInit, and CommonTableMediator, which must be
        // registered, starts the game before VIEW_B2_TBALE_ON_START is sent.
        AppFacade.Instance.SendNotification(NotiConst.VIEW_PERSONAL_TABLE_START_NOTICE);
        RoomStartRes res = JsonUtil.DeserializeJsonToObject<RoomStartRes>(msg.res.payload);
        OnInit(res.status);
        
        var commonTableMed = AppFacade.Instance.RetrieveMediator(CommonTableMediator.NAME) as CommonTableMediator;
        commonTableMed.GameStart();
        AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TBALE_ON_START);
    }

    // 收到房间解散的通知
    void OnDissolveNotice(NetMsg msg)
    {
        AppFacade.Instance.SendNotification(NotiConst.VIEW_PERSONAL_TABLE_DISSOLVE_NOTICE);
    }

    // 收到其他玩家的准备通知
    void OnReadyNotice(NetMsg msg)
    {
        PersonalTableMediator PersonalTableMed = AppFacade.Instance.RetrieveMediator(PersonalTableMediator.NAME) as PersonalTableMediator;
        // Ready pushes are dropped when the personal table mediator is missing or its view is
        // inactive, so that ready state is never recorded here.
        if (PersonalTableMed == null || !PersonalTableMed.IsActive())
        {
            return;
        }

        ReadyNotice notice = JsonUtil.DeserializeJsonToObject<ReadyNotice>(msg.res.payload);
        // The shared player list is updated first so both the personal table and the PlayMediator
        // redraw from the new ready state.
        SetPlayerReadyState(notice.player, true);
        PersonalTableMed.UpdateUserState();

        PlayMediator play = AppFacade.Instance.RetrieveMediator(PlayMediator.NAME) as PlayMediator;
        play.UpdateAllPlayerState();

        int myPlayer = MgrHelper.Table.GetPlayerId(enTableSite.Me);
        // Only the local player's own ready push shows the personal table view again.
        if (myPlayer == notice.player)
        {
            SingletonMonoBehaviour<UIMgr>.Instance.Show<PersonalTableView>();
        }
    }

    #endregion
    #region 自己发送网络消息
    // 创建房间请求
    public void RoomCreateReq(string roomType ,bool updateCoin = false)
    {
        RoomCreateReq request = new RoomCreateReq();
        request.roomType = roomType;
        NetHelper.Instance.Send<RoomCreateRes>("customRoomCreate", request,
            (res) =>
            {
                // With updateCoin, the room is initialised and the game entered only once
                // UserProxy.SendMeImportantInfo invokes its callback; without it, both happen at
                // once.
                if (updateCoin)
                {
                    var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
                    userProxy.SendMeImportantInfo(()=> 
                    {
                        OnInit(res.result);
                        AppFacade.Instance.SendNotification(Hall.NotiConst.VIEW_HALL_GOTO_GAME, TableType.PersonaRoom);                       
                    });
                }
                else {
                    OnInit(res.result);
                    AppFacade.Instance.SendNotification(Hall.NotiConst.VIEW_HALL_GOTO_GAME, TableType.PersonaRoom);
                }
            });
    }

    // 进入房间请求
    public void EnterRoomReq(int uid, int roomNum)
    {
        EnterReq request = new EnterReq();
        request.uid = uid;
        request.roomNum = roomNum;
        NetHelper.Instance.Send<EnterRes>("customRoomEnter", request,
             res =>
             {
                 OnInit(res.result);
                 AppFacade.Instance.SendNotification(Hall.NotiConst.VIEW_HALL_GOTO_GAME, TableType.PersonaRoom);            
             });
    }

    // 邀请请求
    public void InviteReq(int uid, int roomKey)
    {
        InviteReq request = new InviteReq();
        request.uid = uid;
        request.roomNum = roomKey;
        NetHelper.Instance.Send<InviteRes>("customRoomInvite", request,
           (res) =>
           {
               // uid comes from the closure, so the invite UI gets the result tagged with the
               // invited player.
               InviteRet ret = new InviteRet();
               ret.uid = uid;
               ret.result = res.result;
               AppFacade.Instance.SendNotification(NotiConst.VIEW_INVITE_FRIEND_INVITE_RES, ret);
           });
    }

    // 邀请回復发送
    public void InviteResponseReq(int inviteId, bool agree)
    {
        InviteResponeReq request = new InviteResponeReq();
        request.inviteId = inviteId;
        request.agree = agree;
        NetHelper.Instance.Send<InviteResponseRes>("customRoomInviteResponse", request,
              res =>
              {
                  InviteResponseRet ret = new InviteResponseRet();
                  ret.inviteId = inviteId;
                  ret.agree = agree;
                  // This reads res.result.roomNum, so the reply must carry a result object.
                  ret.roomNum = res.result.roomNum;
                  AppFacade.Instance.SendNotification(NotiConst.VIEW_INVITE_MESSAGE_INVITE_RESPONSE, ret);
              });
    }

    // 踢人请求
    public void KickReq(int uid, int roomNum)
    {
        KickReq request = new KickReq();
        request.uid = uid;
        request.roomNum = roomNum;
        NetHelper.Instance.Send<KickRes>("customRoomKick", request,
             res =>
             {
                 // All of this runs whether res.result is true or false. The player is removed
                 // from the table if still seated, the result is shown, and the uid leaves the
                 // invited set. The built notice with agree false lets invite lists treat the
                 // kicked player like one who declined.
                 TablePlayerInfo info = m_commonTableProxy.GetPlayerInfoByUid(uid);
                 if (info != null)
                 {
                     m_commonTableProxy.ExitTablePlayer(info.player);
                 }
                 AppFacade.Instance.SendNotification(NotiConst.VIEW_PERSONAL_TABLE_KICK, res);

                 DeleteUid(uid);
                 InviteResponeNotice notify = new InviteResponeNotice();
                 notify.uid = uid;
                 notify.agree = false;
                 AppFacade.Instance.SendNotification(NotiConst.VIEW_INVITE_MESSAGE_INVITE_RESPONSE_NOTICE, notify);
             });
    }

    // 开始请求
    public void StartReq()
    {
        // No body is sent, and the reply only hides the invite button; room data is loaded by
        // OnStartNotice, not here.
        NetHelper.Instance.Send<RoomStartRes>("customRoomStart", null,
             res =>
             {
                 PersonalTableMediator personTable = AppFacade.Instance.RetrieveMediator(PersonalTableMediator.NAME) as PersonalTableMediator;
                 personTable.SetBtnInviteActive(false);
             });

    }

    /// <summary>
    /// Only the first seat whose id matches is set, and an unknown id changes nothing.
    /// </summary>
    public void SetPlayerReadyState(int player, bool isReady)
    {
        List<TablePlayerInfo> temp = m_commonTableProxy.players;
        foreach (TablePlayerInfo item in temp)
        {
            if (item.player == player)
            {
                item.ready = isReady;
                break;
            }
        }
    }

    //私人房 进入桌子时候若房间都已经准备了 则更新所有人准备状态。
    public void SetPlayerReadyState(bool isReady)
    {
        // There is no null check here, unlike in OnGift, so the shared player list must exist.
        List<TablePlayerInfo> temp = m_commonTableProxy.players;
        foreach (TablePlayerInfo item in temp)
        {
            item.ready = isReady;
        }
    }

    #endregion
    #endregion


    #region 功能函數

    public string GetRoomType()
    {
        return roomType;
    }

    public int GetRoomNum()
    {
        return roomNum;
    }

    public bool isCoinRoom(string roomType)
    {
        bool isIsCoinRoom = false;
        // This is an exact, case-sensitive match on the argument, not on the stored roomType.
        if (roomType == "custom_coin")
        {
            isIsCoinRoom = true;
        }

        return isIsCoinRoom;
    }

    public bool isScoerRoom(string roomType)
    {
        bool isScoerRoom = false;
        if (roomType == "custom_score")
        {
            isScoerRoom = true;
        }

        return isScoerRoom;
    }

    #endregion

    #region 邀請功能相關

    /// <summary>
    /// These are the uids invited to the current room, each kept at most once by AddUid.
    /// </summary>
    private List<int> m_uids = new List<int>();
    public void AddUid(int uid)
    {
        if (!IsInvited(uid))
        {
            m_uids.Add(uid);
        }
    }

    // 删除一个私人房间的已邀请对手
    public void DeleteUid(int uid)
    {
        // List.Remove drops the first match, and because AddUid keeps uids unique, that is the
        // only one.
        if (IsInvited(uid))
        {
            m_uids.Remove(uid);
        }
    }

    // 是否已被邀请
    public bool IsInvited(int uid)
    {
        foreach (int data in m_uids)
        {
            if (data == uid)
            {
                return true;

            }
        }
        return false;

    }


    public void ClearAllUid()
    {
        m_uids.Clear();

    }
    #endregion

    #region 邀消息功能相關

    // 添加一个通知
    public void AddInviteMessage(InviteNotice message)
    {
        // An earlier invite from the same uid is replaced, and the new one goes to the end, so
        // filling the list here keeps one entry per uid, oldest first. The break is required,
        // because continuing a foreach after Remove throws on the next step.
        foreach (var data in InviteMessages)
        {
            if (data.uid == message.uid)
            {
                InviteMessages.Remove(data);
                break;
            }
        }
        InviteMessages.Add(message);
    }

    // 移除一个通知
    public void RemoveInviteMessage(int inviteId)
    {
        // Only the first message with this inviteId is removed, and the break ends the foreach
        // right after the list changes.
        foreach (var data in InviteMessages)
        {
            if (data.inviteId == inviteId)
            {
                InviteMessages.Remove(data);
                break;
            }

        }
    }

    // 放到最近邀请
    public void BackInviteMessage(int uid)
    {
        // This moves the first invite from uid to the end, making it the newest; for example, [A,
        // B, C] with A's uid becomes [B, C, A]. An index loop is used because the list changes
        // inside it.
        for (int i = 0; i < InviteMessages.Count; i++)
        {
            InviteNotice data = InviteMessages[i];
            if (data.uid == uid)
            {
                InviteMessages.RemoveAt(i);
                InviteMessages.Add(data);
                break;
            }

        }
    }


    // 清除所有邀请
    public void ClearInviteMessage()
    {
        InviteMessages.Clear();
    }
    #endregion

    #region 离开房间结束相关

    public void SetIsEndRoom(bool isEnd)
    {
        this.isEndRoom = isEnd;
    }

    public bool GetIsEndRoom()
    {
        return isEndRoom;
    }

    public int GetHostUid()
    {
        // Outside a personal room, the stored host uid is overwritten with 0 and stays 0 until the
        // next OnInit.
        if (MgrHelper.Table.GetTableType() != TableType.PersonaRoom)
        {
            hostUid = 0;
        }
        return hostUid;
    }

    #endregion
}
