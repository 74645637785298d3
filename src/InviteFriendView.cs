/*
 * Shows the players that can be invited to the current room, using a ScrollDynamicContent that
 * fills rows on demand. Awake binds the widgets and sends the command that registers
 * InviteFriendMediator. Active asks the friend and enemy proxies to send their info and rebuilds
 * the list at once, and the mediator rebuilds it again when list-update notifications arrive. A
 * separate button posts a room invitation into the world chat tab.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InviteFriendView : UIView {
    Transform m_content;
    ScrollDynamicContent m_dynamicContent;
    Transform m_template;

    public InviteFriendView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal) {
        UIPath = PathUtil.GetGameUIPath("UI_Online");
        // The command is registered here and sent from Awake, so the mediator is created when the
        // view first loads.
        AppFacade.Instance.RegisterCommand("COMMAND_INVITE_FRIEND", typeof(InviteFriendViewCommand));
    }

    public void UpdateList() {
        var friendProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        var enemyProxy = AppFacade.Instance.RetrieveProxy(EnemyProxy.NAME) as EnemyProxy;
        var commonProxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        // Enemies are listed first, then friends. Any player that
        // CommonTableProxy.GetPlayerInfoByUid returns is left out.
        List<EnemyVo> infos = new List<EnemyVo>();      
        
        foreach(var s in enemyProxy.EnemyInfos) {
            if (commonProxy.GetPlayerInfoByUid(s.profile.uid) == null) {
                infos.Add(s);
            }
        }

        foreach (var s in friendProxy.GetFriendList()) {
            // A friend who is also on the enemy list is skipped, so the player appears once. For
            // example, friend uid 42 who is also an enemy shows only as the enemy row, with its
            // marker.
            if (enemyProxy.GetEnemyInfo(s.uid) == null && commonProxy.GetPlayerInfoByUid(s.uid) == null) {
                EnemyVo info = new EnemyVo();
                // uid 0 marks a friend-only entry, and InviteFriendItem hides the enemy marker for
                // it.
                info.uid = 0;
                info.profile = s;
                infos.Add(info);
            }
        }


        // The callback captures this call's infos list, so each rebuild replaces the data and the
        // binder together. Rows can be reused, so the InviteFriendItem component is added only
        // when missing and is then refilled.
        m_dynamicContent.initItemView = delegate (int nIndex, Transform item) {
            if (nIndex < 0 || nIndex > infos.Count) {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }

            var info = infos[nIndex];

            var inviteItem = item.GetComponent<InviteFriendItem>();
            if (inviteItem == null) {
                inviteItem = GoHelper.Add<InviteFriendItem>(item);
            }
            inviteItem.EnemyInfo = info;
            inviteItem.ShowInfo();
        };

        // Passes the entry count to the scroll content, which then calls initItemView with each
        // row index it binds.
        m_dynamicContent.Init(infos.Count, true);

    }

    void BindWidgets() {
        TButton m_btnInviteRoom = GoHelper.Get<TButton>(transform, "btn_invte_room");
        m_btnInviteRoom.onClick.AddListener(delegate {
            var proxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
            string coin = string.Empty;
            // The currency label placed in the chat text depends on the room type reported by
            // PersonalTableProxy.
            if (proxy.isCoinRoom(proxy.GetRoomType())) {
                coin = I18nCfg.GetI18nWithLang("txt_coin");
            } else {
                coin = I18nCfg.GetI18nWithLang("txt_integral");
            }

            string content = string.Format(I18nCfg.GetI18nWithLang("txt_room_world_invite"), coin, proxy.GetRoomNum());
            // The chat view is opened on its world tab first. The formatted text is then given to
            // ChatMediator through SetWorldContent.
            SingletonMonoBehaviour<UIMgr>.Instance.Show<ChatView>(enChatTab.World);
            var chatMediator = AppFacade.Instance.RetrieveMediator("ChatMediator") as ChatMediator;
            chatMediator.SetWorldContent(content);
        });

        m_content = GoHelper.Get<Transform>(transform, "sv_online_room");
        m_dynamicContent = GoHelper.Get<ScrollDynamicContent>(m_content, "content_room");
       
        // The row template is hidden and moved under the shared template root, so it never shows
        // as a list row itself.
        m_template = GoHelper.Get<Transform>(m_dynamicContent, "item_online");
        m_template.gameObject.SetActive(false);
        m_template.SetParent(varBridge.ViewTemplateRoot);
    }

    public override void Awake(GameObject go) {
        base.Awake(go);
        BindWidgets();
        AppFacade.Instance.SendNotification("COMMAND_INVITE_FRIEND", this);
    }

    public override void Active() {
        base.Active();
        var friendProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        var enemyProxy = AppFacade.Instance.RetrieveProxy(EnemyProxy.NAME) as EnemyProxy;
        // The proxies reply later through list-update notifications. The UpdateList call below
        // shows whatever the proxies already hold.
        friendProxy.SendInfo(null);
        enemyProxy.SendInfo();
        UpdateList();
        Sequence mySequence = DOTween.Sequence();
        mySequence.AppendInterval(0.1f);
        mySequence.OnComplete(() => {
            
        });
    }

    public override void Refresh() {
        base.Refresh();
    }

    public override void Hide() {
        base.Hide();
    }
}
