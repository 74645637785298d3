/*
 * Fills one row of the friend-request list from an invitation, showing the inviter's avatar, level
 * and name and the invitation's time. Each display widget is null-checked, so a row missing one
 * still shows the rest; the accept and reject buttons are looked up without a check. The buttons
 * do not call the network themselves. They send notifications carrying the invitation, which
 * FriendReqMediator turns into a FriendProxy request.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class FriendReqItemView : MonoBehaviour
{
    public void InitView(FriendInfoInvitation friend)
    {
        TButton TB_bg_avatar = GoHelper.Get<TButton>(transform, "img_bg_avatar");
        if (TB_bg_avatar != null)
        {
            var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            TB_bg_avatar.onClick.RemoveAllListeners();
            TB_bg_avatar.onClick.AddListener(delegate ()
            {
                SingletonMonoBehaviour<UIMgr>.Instance.Show<OtherPlayerInfoView>(friend.inviterProfile.uid);
            });
        }

        var img_avatar = GoHelper.Get<Image>(transform, "img_avatar");
        if (img_avatar != null)
        {
            img_avatar.sprite = AtlasUtil.GetAvatar(friend.inviterProfile.role);
        }

        var txt_level = GoHelper.Get<TextMeshProUGUI>(transform, "txt_lv");
        if (txt_level != null)
        {
            txt_level.text = friend.inviterProfile.level.ToString();
        }

        var txt_name = GoHelper.Get<Text>(transform, "txt_name");
        if (txt_name != null)
        {
            txt_name.text = friend.inviterProfile.name;
        }

        var txt_online_time = GoHelper.Get<TextMeshProUGUI>(transform, "txt_online_time");
        if (txt_online_time != null)
        {
            // The time shown comes from the invitation's lastDateline, not from the inviter
            // profile.
            UIHelper.SetText(txt_online_time, TimeHelper.Timestamp2MialTime(friend.lastDateline));
        }

        TButton TB_agree = GoHelper.Get<TButton>(transform, "btn_pass");
        // Cleared first, so a reused row keeps a single accept handler on every init.
        TB_agree.onClick.RemoveAllListeners();
        TB_agree.onClick.AddListener(delegate ()
        {
            AppFacade.Instance.SendNotification("VIEW_FRIEND_REQ_SEND_REQ", friend);
        });

        TButton TB_reject = GoHelper.Get<TButton>(transform, "btn_reject");
        // Cleared like the accept button, so a reused row sends only for the invitation it
        // currently shows.
        TB_reject.onClick.RemoveAllListeners();
        TB_reject.onClick.AddListener(delegate ()
        {
            AppFacade.Instance.SendNotification("VIEW_FRIEND_REJECT_SEND_REQ", friend);
        });

    }
}
