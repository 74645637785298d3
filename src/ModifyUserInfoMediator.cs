/*
 * Mediator for the modify-user-info popup. It drops every notification while the view is inactive.
 * It answers tab switches by pushing the rename-card count or the user's role into the view, and
 * forwards avatar changes to UserProxy. Rename requests go to ItemProxy only while a rename card
 * is held. Because the card count is remembered at send time, the count shown after the rename
 * response reflects the spent card even if the proxy has not updated yet.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ModifyUserInfoMediator : Mediator, IMediator
{
    /// <summary>
    /// `new` hides the base NAME so this mediator registers under its own name.
    /// </summary>
    public new const string NAME = "ModifyUserInfoMediator";

    public ModifyUserInfoMediator(ModifyUserInfoView mainView) : base(NAME, mainView)
    {
  
    }
    
    private ModifyUserInfoView View
    {
        get{ return (ModifyUserInfoView)ViewComponent; }
    }
    
    public override void OnRegister()
    {
        base.OnRegister();
    }

    /// <summary>
    /// 消息监听
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("VIEW_USER_MODIFY_INFO_TAB_NAME");
        list.Add("VIEW_USER_MODIFY_INFO_TAB_AVATAR");
        list.Add("VIEW_USER_MODIFY_INFO_ACTIVE");
        list.Add("VIEW_USER_CHANGE_AVATAR_ON_CLICK");
        list.Add("VIEW_USER_INFO_UPDATE_AVATAR");
        list.Add("VIEW_USER_INFO_UPDATE_FLAG");
        list.Add("VIEW_USER_RENAME_ON_CLICK");
        list.Add("SELECT_COUNTRY");
        list.Add("VIEW_USER_RENAME_ON_CLICK_RES");
        return list;
    }

    /// <summary>
    /// 消息处理
    /// </summary>
    public override void HandleNotification(INotification noti)
    {
        /// 没有初始化之前 不能接受数据
        if (View.isActive() == false)
        {
            return;
        }

        // Several of the listed interests reach a case that does nothing.
        switch (noti.Name)
        {
            case "VIEW_USER_MODIFY_INFO_TAB_NAME":
                OnTabName();
                break;
            case "VIEW_USER_MODIFY_INFO_TAB_AVATAR":
                OnTabAvatar();
                break;
            case "VIEW_USER_CHANGE_AVATAR_ON_CLICK":
                OnChangeAvatar(noti.Body as AvatarCfgVo);
                break;
            case "VIEW_USER_MODIFY_INFO_ACTIVE":
                break;
            case "VIEW_USER_INFO_UPDATE_AVATAR":
                break;
            case "VIEW_USER_INFO_UPDATE_FLAG":
                break;
            case "VIEW_USER_RENAME_ON_CLICK":
                SendRename(noti.Body as string);
                break;
            case "VIEW_USER_RENAME_ON_CLICK_RES":
                OnRename();
                break;
            case "SELECT_COUNTRY":
                break;
            default:
                break;
        }
    }
    
    
    /// <summary>
    /// 改名tag 页
    /// </summary>
    private void OnTabName()
    {
        // Switches to the name tab and shows how many rename cards the user owns.
        View.Tab = enModifyUserInfoTab.Name;

        ItemProxy proxy = ( AppFacade.Instance.RetrieveProxy(ItemProxy.NAME)as ItemProxy);

        View.TabName(proxy.GetItemNum(proxy.getRenameCardId()));
    }

    /// <summary>
    /// Rename-card count recorded when a rename is sent and compared when the response arrives.
    /// </summary>
    private int m_renameCardsOffset;

    /// <summary>
    /// 修改头像页
    /// </summary>
    private void OnTabAvatar()
    {
        View.Tab = enModifyUserInfoTab.Avataer;
        
        ServCfgProxy common = (AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy);

        UserProxy uProxy = (AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy);

        // The view's avatar tab is given the user's role id.
        View.TabAvatar(uProxy.UserInfo.role);
    }

    private void OnSetValue_Avatar(int id)
    {
       
    }

    private void SendRename(string newName)
    {
        ItemProxy proxy = (AppFacade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy);

        // Without any rename card, a red tip is shown and no request is sent.
        m_renameCardsOffset= proxy.GetItemNum(proxy.getRenameCardId());
        if (m_renameCardsOffset > 0)
        {
            proxy.SendRenameItemUse(newName);
        }
        else
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_no_name_card"));
        }
    }

    private void OnRename()
    {
        ItemProxy proxy = (AppFacade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy);

        // If the count still equals the value stored at send time, the proxy has not deducted the
        // card yet, so one is subtracted for display. For example, sending with 3 cards and
        // getting 3 back shows 2, and getting 2 back also shows 2.
        if(m_renameCardsOffset == proxy.GetItemNum(proxy.getRenameCardId()) )
        {
            View.TabName(proxy.GetItemNum(proxy.getRenameCardId())-1);
        }
        else
        {
            View.TabName(proxy.GetItemNum(proxy.getRenameCardId()));
        }

        string txt = I18nCfg.GetI18nWithLang("txt_modify_name_success");
        TipsNoticeView.Instance.ShowTipsGreen(txt);
    }

    private void OnChangeAvatar(AvatarCfgVo vo)
    {
        UserProxy uProxy = (AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy);
        // The chosen avatar config goes straight to UserProxy for the update request.
        uProxy.SendUserUpdateAvatar(vo);
    }
}
