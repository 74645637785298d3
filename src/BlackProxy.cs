/*
 * Keeps the client's blacklist of brief user records in step with the server through three
 * requests: fetch the whole list, add one user, delete one user. Each reply handler changes the
 * in-memory Blacks list and then sends a view notification, so the UI redraws from proxy state. An
 * add also removes the user from the friend proxy.
 */
using System.Collections.Generic;

public class BlackInfoResult
{
  public List<BriefUserInfoVo> blackList;
}

public class BlackInfoRes
{
  public BlackInfoResult result;
}

public class BlackDeleteReq
{
  public int uid;
}

public class BlackDeleteRes
{
}

public class BlackAddReq
{
  public int uid;
}

public class BlackAddRes
{
  public BriefUserInfoVo result;
}

public class BlackProxy : Proxy, IProxy
{
  public static string NAME = "BlackProxy";

  /// <summary>
  /// SendInfo replaces this list outright; AddBlack and RemoveBlack change it in place.
  /// </summary>
  public List<BriefUserInfoVo> Blacks { get; set; }

  public BlackProxy() : base(NAME)
  {
    Blacks = new List<BriefUserInfoVo>();
  }

  public void OnRecv(BlackInfoRes res)
  {
  }

  public void SendInfo()
  {
    NetHelper.Instance.Send<BlackInfoRes>("blackListInfo"
      , null
      , delegate (BlackInfoRes res)
    {
      Blacks = res.result.blackList;
      AppFacade.Instance.SendNotification("VIEW_SOCIAL_UPDATE_BLACK_LIST");
    });
  }

  public void AddBlackReq(int uid, System.Action act = null)
  {
    var req = new BlackAddReq();
    req.uid = uid;
    NetHelper.Instance.Send<BlackAddRes>("blackListAdd"
      , req
      , delegate (BlackAddRes res)
      {
        // Stores the record the server returns, while the requested uid is what gets removed from
        // friends.
        AddBlack(res.result);
        var friendProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        friendProxy.DelFriends(uid);
        AppFacade.Instance.SendNotification("VIEW_SOCIAL_UPDATE_FRIEND_LIST");
        if(act != null)
        {
          act();
        }
      });
  }

  public void DeleteBlackReq(int uid)
  {
    var req = new BlackDeleteReq();
    req.uid = uid;
    NetHelper.Instance.Send<BlackDeleteRes>("blackListDelete"
      , req
      , delegate (BlackDeleteRes res)
      {
        RemoveBlack(uid);
        AppFacade.Instance.SendNotification("VIEW_SOCIAL_UPDATE_BLACK_LIST");
      });
  }

  public int GetBlackMax()
  {
    return 20;
  }

  public void AddBlack(BriefUserInfoVo info)
  {
    // Entries are matched by uid, so a repeated add leaves a single entry.
    bool flag = false;
    foreach (var _item in Blacks)
    {
      if (_item.uid == info.uid)
      {
        flag = true;
        break;
      }
    }
    if (!flag)
    {
      Blacks.Add(info);
    }
  }

  public void RemoveBlack(int uid)
  {
    foreach (var _item in Blacks)
    {
      if (_item.uid == uid)
      {
        // The break has to follow Remove, because continuing a foreach after the list has changed
        // would throw.
        Blacks.Remove(_item);
        break;
      }
    }
  }

  public BriefUserInfoVo GetBlack(int uid)
  {
    foreach (var _item in Blacks)
    {
      if (_item.uid == uid)
      {
        return _item;
      }
    }
    return null;
  }

  public bool IsBlack(int uid)
  {
    var black = GetBlack(uid);
    return (black != null);
  }
}
