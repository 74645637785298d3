/*
 * Holds the client's friend state: friends, pending invitations, recommendations and search
 * results. It also sends the friend network requests. Each reply callback replaces or edits these
 * lists and then raises PureMVC notifications for the mediators and views. A newFriend_s push
 * handler registered in the constructor adds the pushed profile and asks SocialMediator to
 * refresh. Callers read a list after its matching notification, because the data only arrives
 * through the Send callbacks.
 */
using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;

public class FriendProxy : Proxy
{
    /// <summary>
    /// new hides the base Proxy NAME. This string is the key used by every RetrieveProxy call for
    /// this proxy.
    /// </summary>
    public new static string NAME = "FriendProxy";

    public List<BriefUserInfoVo> Friends { get; set; }

    public List<FriendInfoInvitation> Invitations { get; set; }

    public List<BriefUserInfoVo> Recommends { get; set; }

    public List<BriefUserInfoVo> SearchUsers { get; set; }

    public FriendProxy() : base(NAME)
    {
        this.Friends = new List<BriefUserInfoVo>();
        this.Invitations = new List<FriendInfoInvitation>();
        this.Recommends = new List<BriefUserInfoVo>();
        this.SearchUsers = new List<BriefUserInfoVo>();

        // The lists start empty, so readers see zero counts before the first friendInfo reply. The
        // push handler is registered once per construction.
        NetHelper.Instance.Register("newFriend_s", NotiFriend);
    }

    /// <summary>
    /// Deserializes the pushed profile and adds it unless its uid is already present, then has
    /// SocialMediator refresh the friend display.
    /// </summary>
    void NotiFriend(NetMsg msg)
    {
        FriendNewNotice friendNewNotice = JsonUtil.DeserializeJsonToObject<FriendNewNotice>(msg.res.payload);

        FriendProxy friendProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        SocialMediator socialMediator = AppFacade.Instance.RetrieveMediator("SocialMediator") as SocialMediator;
        friendProxy.AddFriend(friendNewNotice.profile);
        socialMediator.UpdateFriend();
    }

    /// <summary>
    /// Sorts the stored list in place and returns that same list. Online friends come first, and
    /// within each group a larger lastDateline comes first. Example: A offline 100, B online 50, C
    /// offline 300 sorts to B, C, A.
    /// </summary>
    public List<BriefUserInfoVo> GetFriendList()
    {
        this.Friends.Sort((x, y) =>
        {
            if (x.isOnline != y.isOnline)
                return y.isOnline ? 1 : -1;
            return y.lastDateline.CompareTo(x.lastDateline);
        });

        return this.Friends;
    }

    public BriefUserInfoVo GetFriend(int uid)
    {
        for (int i = 0; i < this.Friends.Count; i++)
        {
            if (this.Friends[i].uid == uid)
                return this.Friends[i];
        }

        return null;
    }

    /// <summary>
    /// Adds only when no friend has the same uid, so repeated pushes for one uid keep a single
    /// entry.
    /// </summary>
    public void AddFriend(BriefUserInfoVo info)
    {
        bool has = false;
        for (int i = 0; i < this.Friends.Count; i++)
        {
            if (this.Friends[i].uid == info.uid)
            {
                has = true;
                break;
            }
        }
        if (!has)
        {
            this.Friends.Add(info);
        }
    }

    public void DelFriends(int uid)
    {
        for (int i = 0; i < this.Friends.Count; i++)
        {
            if (this.Friends[i].uid == uid)
            {
                this.Friends.Remove(this.Friends[i]);
            }
        }
    }

    /// <summary>
    /// Updates the first friend with a matching uid and stamps lastDateline with the server time.
    /// GetFriendList then puts that friend at the top of their online or offline group.
    /// </summary>
    public void ChangeFriendOnLineState(int uid, bool isOnLine)
    {
        foreach (var friend in Friends)
        {
            if (friend.uid == uid)
            {
                friend.isOnline = isOnLine;
                friend.lastDateline = TJTimeMgr.Instance.GetServerTime();
                break;
            }
        }
    }

    public void DeleteDelRecommendItem(int uid)
    {
        for (int i = 0; i < this.Recommends.Count; i++)
        {
            if (this.Recommends[i].uid == uid)
            {
                this.Recommends.Remove(this.Recommends[i]);
            }
        }
    }

    /// <summary>
    /// Invitations are matched by their own id, not by the inviter's uid.
    /// </summary>
    public void DeleteInvitationItem(int id)
    {
        for (int i = 0; i < this.Invitations.Count; i++)
        {
            if (this.Invitations[i].id == id)
            {
                this.Invitations.Remove(this.Invitations[i]);
            }
        }
    }

    public void DelSearchUser(int uid)
    {
        for (int i = 0; i < this.SearchUsers.Count; i++)
        {
            if (this.SearchUsers[i].uid == uid)
            {
                this.SearchUsers.Remove(this.SearchUsers[i]);
            }
        }
    }

    /// <summary>
    /// Each list is replaced only when the server sent it, so a null field keeps the previous
    /// contents. A non-empty invitation list also raises the request-tips notification.
    /// </summary>
    public void OnRecv(FriendInfoRes res)
    {
        if (res.result.friends != null)
        {
            this.Friends = res.result.friends;
        }
            

        if (res.result.invitation != null)
        {
            this.Invitations = res.result.invitation;
            if(Invitations.Count > 0)
            {
                AppFacade.Instance.SendNotification("VIEW_SOCIAL_UPDATE_FRIEND_REQ_TIPS");
            }
        }
    }

    /// <summary>
    /// After OnRecv stores the reply, the friend list and hall views are notified, and the optional
    /// callback runs last.
    /// </summary>
    public void SendInfo(Action act = null)
    {
        FriendInfoReq req = new FriendInfoReq();

        NetHelper.Instance.Send<FriendInfoRes>("friendInfo", req, (res) =>
        {
            OnRecv(res);

            AppFacade.Instance.SendNotification("VIEW_SOCIAL_UPDATE_FRIEND_LIST");
            AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
            if (act != null)
            {
                act();
            }
        });
    }

    /// <summary>
    /// On success, shows a green tip with the invitee's name formatted into the localized text.
    /// </summary>
    public void SendInvite(BriefUserInfoVo friend)
    {
        FriendInviteReq req = new FriendInviteReq();
        req.uid = friend.uid;

        NetHelper.Instance.Send<FriendInviteRes>("friendInvite", req, (res) =>
        {
            string str = string.Format(I18nCfg.GetI18nWithLang("txt_friend_send_req"), friend.name);
            TipsNoticeView.Instance.ShowTipsGreen(str);
        });
    }

    public void SendAccept(int uid)
    {
        FriendResReqReq req = new FriendResReqReq();
        req.id = uid;
        req.answer = "accept";

        NetHelper.Instance.Send<FriendResReqRes>("friendRespondRequest", req, (res) =>
        {
            this.SendInfo();
        });
    }

    /// <summary>
    /// Answers one invitation by its id. Only the answer "accept" raises the accept notifications;
    /// any other string takes the reject path. FriendReqMediator handles both replies by removing
    /// the invitation and rebuilding its list.
    /// </summary>
    public void SendResReq(FriendInfoInvitation friend, string answer)
    {
        FriendResReqReq req = new FriendResReqReq();
        req.id = friend.id;
        req.answer = answer;

        NetHelper.Instance.Send<FriendResReqRes>("friendRespondRequest", req, (res) =>
        {
            
            if(answer == "accept")
            {
                AppFacade.Instance.SendNotification("VIEW_FRIEND_REQ_SEND_REQ_RES", friend);
                AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
                AppFacade.Instance.SendNotification("VIEW_SOCIAL_UPDATE_FRIEND_REQ_TIPS");
            }else
            {
                AppFacade.Instance.SendNotification("VIEW_FRIEND_REJECT_SEND_REQ_RES", friend);
            }
        });
    }

    /// <summary>
    /// Joins the uids with commas, e.g. ["12","34"] becomes "12,34".
    /// </summary>
    public void SendDel(List<string> uids)
    {
        FriendDelReq req = new FriendDelReq();
        req.uids = String.Join(",", uids.ToArray());

        NetHelper.Instance.Send<FriendDelRes>("friendDelete", req, (res) =>
        {
            AppFacade.Instance.SendNotification("VIEW_FRIEND_DEL_SEND_DEL_RES");
        });
    }

    /// <summary>
    /// When the result is null, the previous recommendations are kept and no notification is sent.
    /// </summary>
    public void SendRecommend()
    {
        FriendRecommendReq req = new FriendRecommendReq();

        NetHelper.Instance.Send<FriendRecommendRes>("friendRecommend", req, (res) =>
        {
            if(res.result != null)
            {
                this.Recommends = res.result;
                AppFacade.Instance.SendNotification("VIEW_FRIEND_INIT_ADD");
            }
        });
    }

    /// <summary>
    /// The search result is stored as received, even when null, and the search-result notification
    /// is sent in either case.
    /// </summary>
    public void SendSearch(string type, string value)
    {
        Debug.LogFormat("type = {0}, value = {1}", type, value);

        FriendSearchReq req = new FriendSearchReq();
        req.type = type;
        req.value = value;

        NetHelper.Instance.Send<FriendSearchRes>("friendSearch", req, (res) =>
        {
            this.SearchUsers = res.result;
            AppFacade.Instance.SendNotification("VIEW_FRIEND_ADD_SEND_SEARCH_RES");
        });
    }

    public bool IsFriend(int uid)
    {
        if (this.Friends != null)
        {
            foreach (var item in Friends)
            {
                if (item.uid == uid)
                    return true;
            }
        }

        return false;
    }
    /// <summary>
    /// The base cap comes from server config. A VIP user adds param1 of the friend-add benefit when
    /// that benefit exists. Example: max 50 and param1 10 gives 60 for a VIP user, 50 otherwise.
    /// </summary>
    public int GetFriendMax()
    {
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        int max = servCfgProxy.Cfg.friend.max;

        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        if (userProxy.UserInfo.vip)
        {
            VipBenfitCfg benfitCfg = servCfgProxy.Cfg.User.vip.GetBenfit(enVipBenefit.enFriendAddNum);
            if(benfitCfg != null)
            {
                max += benfitCfg.param1;
            }
        }

        return max;
    }
}
