/*
 * Connects FriendAddView to FriendProxy through named notifications. Views post requests such as
 * init, add and search, and this mediator calls FriendProxy for them. The *_RES notifications
 * bring results back, shown as tips or as new list items. Every notification is ignored while the
 * view is not active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FriendAddMediator : Mediator
{
    /// <summary>
    /// Hides the base NAME with this mediator's own key.
    /// </summary>
    public new const string NAME = "FriendAddMediator";

    public FriendAddMediator(FriendAddView friendAddView) : base(NAME, friendAddView)
    {
    }

    private FriendAddView View { get { return (FriendAddView)this.ViewComponent; } }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("VIEW_FRIEND_INIT_ADD");
        list.Add("VIEW_FRIEND_ADD_SEND_ADD");
        list.Add("VIEW_FRIEND_ADD_SEND_ADD_RES");
        list.Add("VIEW_FRIEND_ADD_SEND_SEARCH");
        list.Add("VIEW_FRIEND_ADD_SEND_SEARCH_RES");
        return list;
    }

    public override void HandleNotification(INotification noti)
    {
        if (this.View.isActive() == false)
        {
            return;
        }
        switch (noti.Name)
        {
            case "VIEW_FRIEND_INIT_ADD":
                OnInitView();
                break;

            case "VIEW_FRIEND_ADD_SEND_ADD":
                OnAddFriend(noti.Body as BriefUserInfoVo);
                break;
            case "VIEW_FRIEND_ADD_SEND_ADD_RES":
                OnAddFriendRes(noti.Body as BriefUserInfoVo);
                break;
            case "VIEW_FRIEND_ADD_SEND_SEARCH":
                SendSearch((string)noti.Body);
                break;
            case "VIEW_FRIEND_ADD_SEND_SEARCH_RES":
                SendSearchRes();
                break;

        }
    }

    private void OnInitView()
    {
        FriendProxy frientProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        // Sorts Recommends in place by lastDateline, newest first. For values 200 and 100 the
        // comparer gives 100 - 200 = -100, so the 200 entry comes first.
        frientProxy.Recommends.Sort((BriefUserInfoVo lhm, BriefUserInfoVo rhm) => {
            int lhl = lhm.lastDateline;
            int rhl = rhm.lastDateline;
            return rhl - lhl;
        });

        View.CreateItems(frientProxy.Recommends);
    }

    private void OnAddFriend(BriefUserInfoVo friend)
    {
        FriendProxy frientProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        frientProxy.SendInvite(friend);
        // The invited user is removed and the list rebuilt. When that leaves the list empty, a
        // fresh recommendation request goes out.
        frientProxy.DeleteDelRecommendItem(friend.uid);
        OnInitView();
        if (frientProxy.Recommends.Count <= 0)
        {
            frientProxy.SendRecommend();
        }
    }

    private void OnAddFriendRes(BriefUserInfoVo friend)
    {
        // The result's name is inserted into the localized text.
        string txt = string.Format(I18nCfg.GetI18nWithLang("txt_friend_send_req"), friend.name);
        TipsNoticeView.Instance.ShowTipsGreen(txt);
    }

    private void SendSearch(string text)
    {
        //如果一个字符串包含的全部是数字 就调用uid搜索 否则就调用名称搜索
        string searchType = "name";
        string searchweds = text;
        // Text made only of digits, with an optional sign and point, counts as a uid, e.g. "12345"
        // or "-3.5". Anything else, e.g. "Bob7", is searched by name.
        if (System.Text.RegularExpressions.Regex.IsMatch(text, "^[+-]?\\d*[.]?\\d*$"))
        {
            searchType = "uid";
        }
        else
        {
            searchType = "name";
        }

        FriendProxy frientProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        frientProxy.SendSearch(searchType, searchweds);
    }

    private void SendSearchRes()
    {
        FriendProxy frientProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;

        // With no results, a red tip is shown and the current list is left as it is.
        if (frientProxy.SearchUsers.Count <= 0)
        {
            string txt = I18nCfg.GetI18nWithLang("txt_firend_can_not_find_firend");
            TipsNoticeView.Instance.ShowTipsRed(txt);

        }
        else
        {
            View.CreateItems(frientProxy.SearchUsers);
        }
    }
}
