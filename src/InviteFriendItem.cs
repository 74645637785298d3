/*
 * Fills one row of the invite-friend list. Awake finds the row's child widgets by name and wires
 * their click handlers. InviteFriendView sets EnemyInfo and then calls ShowInfo each time the
 * scroll list binds this row to an entry, so ShowInfo must run after EnemyInfo is set. ShowInfo
 * reads PersonalTableProxy and EnemyProxy to choose the invite state and the enemy marker.
 * Clicking the avatar opens that player's profile, and clicking invite sends an invite request for
 * the current room number.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InviteFriendItem : MonoBehaviour {
    Image m_imgAcatar;
    Text m_textName;
    TextMeshProUGUI m_textLv;
    Button m_btnInvite;
    Image m_imgInvite;
    Button m_btnInviteRoom;

    Transform m_enemy;

    /// <summary>
    /// Set by InviteFriendView before ShowInfo. Plain friends are wrapped in an entry with uid 0.
    /// </summary>
    public EnemyVo EnemyInfo {
        get; set;
    }

    public void ShowInfo() {
        var personalProxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
        var enemyProxy = AppFacade.Instance.RetrieveProxy(EnemyProxy.NAME) as EnemyProxy;
        bool isEnemy = enemyProxy.GetEnemyInfo(EnemyInfo.profile.uid) == null ? false : true;
        bool isInvited = personalProxy.IsInvited(EnemyInfo.profile.uid);
        m_imgAcatar.sprite = AtlasUtil.GetAvatar(EnemyInfo.profile.role);
        UIHelper.SetText(m_textLv, EnemyInfo.profile.level.ToString());
        UIHelper.SetText(m_textName, EnemyInfo.profile.name);
        // Exactly one of the invite button and the invited image is visible. After a successful
        // invite, the mediator records the uid and rebuilds the list, so this row switches to the
        // image.
        m_btnInvite.gameObject.SetActive(!isInvited);
        m_imgInvite.gameObject.SetActive(isInvited);
        // Enemy-list entries keep their positive uid, and friend-only entries are built with uid
        // 0, so only enemies show this marker.
        m_enemy.gameObject.SetActive(EnemyInfo.uid > 0 ? true : false);
    }

    void BindWidgets() {
        var btn = GoHelper.Get<Button>(transform, "img_bg_avatar");
        var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        // Clearing first leaves a single handler on the avatar button. The handler reads EnemyInfo
        // at click time, so it follows whichever entry the row currently shows.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(delegate {
            SingletonMonoBehaviour<UIMgr>.Instance.Show<OtherPlayerInfoView>(EnemyInfo.profile.uid);
        });

        m_imgAcatar = GoHelper.Get<Image>(transform, "img_avatar");
        m_textLv = GoHelper.Get<TextMeshProUGUI>(transform, "txt_lv");
        m_textName = GoHelper.Get<Text>(transform, "txt_name");
        m_imgInvite = GoHelper.Get<Image>(transform, "img_invite");
        m_btnInvite = GoHelper.Get<Button>(transform, "btn_invte");
        m_btnInvite.onClick.AddListener(delegate{
            var proxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
            proxy.InviteReq(EnemyInfo.profile.uid, proxy.GetRoomNum());
        });

        m_btnInviteRoom = GoHelper.Get<Button>(transform, "btn_invte");
        m_btnInviteRoom.onClick.AddListener(delegate{
            var proxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
        });

        m_enemy = GoHelper.Get<Transform>(transform, "txt_enemy");
    }

    public void Awake() {
        BindWidgets();
    }
}
