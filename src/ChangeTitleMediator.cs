/*
 * Drives the title-change window and reacts only while the view is active. It handles tab
 * switches, the window's init request, a row's equip click and the server's title update. Data
 * comes from UserProxy (held titles, the equipped id and titles not yet held) and is pushed to the
 * view as lists. An equip click goes to UserProxy.SendUserUpdateTitle, and the later
 * VIEW_USER_INFO_UPDATE_TITLE notice shows a tip and redraws the held list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChangeTitleMediator : Mediator, IMediator
{
    public new const string NAME = "ChangeTitleMediator";

    public ChangeTitleMediator(ChangeTitleView mainView)
        : base(NAME, mainView)
    {
    }

    private ChangeTitleView View { get { return (ChangeTitleView)ViewComponent; } }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("VIEW_TITLE_TAB_ON");
        list.Add("VIEW_USER_TITLE_INIT");
        list.Add("VIRE_USER_TITLE_SENG_UPDATE");
		list.Add("VIEW_USER_INFO_UPDATE_TITLE");
        return list;
    }

    public override void HandleNotification(INotification noti)
    {
        // Notices that arrive while the window is hidden are dropped, so a hidden window is not
        // redrawn.
        if (!View.isActive())
        {
            return;
        }
        switch (noti.Name)
        {
            case "VIEW_USER_TITLE_INIT":
                OnInitView();
                break;
            case "VIEW_TITLE_TAB_ON":
                OnSwitchTab((enTitleTab)noti.Body);
                break;
			case "VIRE_USER_TITLE_SENG_UPDATE":
				SendUpdatatitle(noti.Body as AvailableTitleVo);
				break;
			case "VIEW_USER_INFO_UPDATE_TITLE":
				OnUpdateTitle((int)noti.Body);
				break;
            default:
                break;
        }
    }

    private void OnInitView()
    {
        ServCfgProxy cfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

        int gotCount = userProxy.UserInfo.availableTitle.Count;
        int unGotCount = cfgProxy.Cfg.User.title_list.Count;

        // The held tab opens by default when the player owns at least one title; with zero titles
        // it opens on the not-held tab.
        enTitleTab tab = gotCount > 0 ? enTitleTab.Got : enTitleTab.UnGot;
        // Setting the toggles here can raise their listeners, which send VIEW_TITLE_TAB_ON back to
        // this mediator, so the list may be filled once more besides the direct OnSwitchTab call.
        View.SetDefaultView(tab);
        OnSwitchTab(tab);
    }

    private void OnSwitchTab(enTitleTab tab)
    {
        View.Tab = tab;
        if (tab == enTitleTab.Got)
        {
            OnUpdateGotTitle();
        }
        else
        {
            OnUpdateUnGotTitle();
        }
    }

    private void OnUpdateGotTitle()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

        if (userProxy != null)
        {
            View.SetGotTiles(userProxy.UserInfo.title, userProxy.UserInfo.availableTitle);
        }
    }

    private void OnUpdateUnGotTitle()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

        if (userProxy != null)
        {
            View.SetUnGotTiles(userProxy.UserInfo.title, userProxy.GetUnTitle());
        }
    }

	/// <summary>
	/// Sends the chosen title id to the server through UserProxy; the list is redrawn only when
	/// VIEW_USER_INFO_UPDATE_TITLE comes back.
	/// </summary>
	private void SendUpdatatitle(AvailableTitleVo vo)
	{
		UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		userProxy.SendUserUpdateTitle(vo.title);
	}


	//改变称号
	private void OnUpdateTitle(int title)
	{
		// The held list is rebuilt from UserProxy rather than from the argument, which moves the
		// equipped mark to whatever title UserProxy now holds.
		TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_equip"));
		OnUpdateGotTitle();
	}
}
