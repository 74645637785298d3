/*
 * Popup for editing the user's profile. Its constructor registers COMMAND_MODIFY_USER_INFO, and
 * Awake sends this view through it so a ModifyUserInfoMediator is registered before the name
 * sub-view is bound. Active sends VIEW_USER_MODIFY_INFO_TAB_NAME, which the mediator answers with
 * TabName, before popping up pan_content. Hide fades the panel and runs the base hide in the fade
 * callback.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ModifyUserInfoView : UIView
{
    private ModifyUserNameView m_modifyNameView;
    private ModifyUserAvatarView m_modifyAvatarView;

    private Toggle m_avatar;
    private Toggle m_name;


    public enModifyUserInfoTab Tab { get; set; }


    /// <summary>
    /// 构造函数
    /// </summary>
    public ModifyUserInfoView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_ModifyUserInfo";
        UIPath = PathUtil.GetUIPath(UIName);

        /// 注册command
        AppFacade.Instance.RegisterCommand("COMMAND_MODIFY_USER_INFO", typeof(ModfiyUserInfoCViewCommand));
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);

        AppFacade.Instance.SendNotification("COMMAND_MODIFY_USER_INFO", this);

        // An existing ModifyUserNameView on the node_name node is reused, and the component is
        // added only if it is missing.
        Transform node_avatar = GoHelper.Get<Transform>(transform, "node_name");
        m_modifyNameView = node_avatar.GetComponent<ModifyUserNameView>();
        if (m_modifyNameView == null)
        {
            m_modifyNameView = GoHelper.Add<ModifyUserNameView>(node_avatar);
        }
        m_modifyNameView.Initwidget();
        m_modifyNameView.gameObject.SetActive(true);

        // Tab starts as the avatar value, and the mediator sets it to the name tab when Active's
        // notification is handled.
        Tab = enModifyUserInfoTab.Avataer;
    }

    public override void Active()
    {
        base.Active();
        // The mediator ignores notifications while the view is inactive, so base.Active runs
        // before this send.
        AppFacade.Instance.SendNotification("VIEW_USER_MODIFY_INFO_TAB_NAME");

        PopupHelper.Popup(this, transform.Find("pan_content"), true);
    }


    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        PopupHelper.Fade(this, transform.Find("pan_content"), () =>
        {
            base.Hide();
        });
    }
    
    public void TabName(int quantity)
    {
        Debug.Log("更新改名卡 = " + quantity);
        // The name view shows the count on its rename button.
        m_modifyNameView.NameCardQuantity = quantity;
    }

    public void TabAvatar(int avatar)
    {
    }

    public void TabAvatars(List<AvatarCfgVo> avatas)
    {
    }
}
