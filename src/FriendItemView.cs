/*
 * Fills one row of the friend list from FriendInfo, which the caller assigns before InitView. It
 * makes the avatar open the player's profile and shows level, name, an online-state sprite, and
 * either the localized online label or a colored last-seen time. It also wires private chat and
 * syncs the delete checkbox with SocialMediator's delete list. Listeners are cleared before being
 * re-added, and the handlers read FriendInfo when clicked, so a pooled row re-initialized for
 * another friend acts for its current friend.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

using UnityEngine.UI;
using System.Collections.Generic;

public class FriendItemView : MonoBehaviour
{
    public BriefUserInfoVo FriendInfo
    {
        get;
        set;
    }
    public void InitView()
    {
        Button TB_bg_avatar = GoHelper.Get<Button>(transform, "img_bg_avatar");
        var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        TB_bg_avatar.onClick.RemoveAllListeners();
        TB_bg_avatar.onClick.AddListener(delegate ()
        {
            SingletonMonoBehaviour<UIMgr>.Instance.Show<OtherPlayerInfoView>(FriendInfo.uid);
        });

        var img_acatar = GoHelper.Get<Image>(transform, "img_acatar");
        img_acatar.sprite = AtlasUtil.GetAvatar(FriendInfo.role);


        var txt_level = GoHelper.Get<TextMeshProUGUI>(transform, "txt_lv");
        UIHelper.SetText(txt_level, FriendInfo.level.ToString());

        var txt_name = GoHelper.Get<Text>(transform, "txt_name");
        UIHelper.SetText(txt_name, FriendInfo.name);

        int last_time = TJTimeMgr.Instance.GetServerTime() - FriendInfo.lastDateline;


        string strlinebg = string.Empty;
        // The online flag picks the status sprite name here and, further down, picks the text
        // shown beside it.
        if (FriendInfo.isOnline)
        {
            strlinebg = "img_line_2";
        }
        else
        {
            strlinebg = "img_line_3";
        }

        var txt_line = GoHelper.Get<Text>(transform, "txt_line");
        LanguageVo lanTime = TimeHelper.Timestamp2MialTime(FriendInfo.lastDateline);
        // The last-seen text is made by appending LanguageVo pieces: an opening color tag, the
        // formatted time, then a closing tag. It is built for every row but used only when the
        // friend is offline.
        LanguageVo label1 = new LanguageVo("<color=#b93826>", string.Empty, string.Empty, string.Empty);
        LanguageVo result = MultLanguageUtil.Append(label1, lanTime);
        LanguageVo label2 = new LanguageVo("</color>", string.Empty, string.Empty, string.Empty);
        LanguageVo lanStr = MultLanguageUtil.Append(result, label2);
        LanguageVo l3 = FriendInfo.isOnline == true ? I18nCfg.GetI18n("txt_online") : lanStr;

        UIHelper.SetText(txt_line, l3);
        var img_line = GoHelper.Get<Image>(transform, "img_line");
        img_line.sprite = AtlasUtil.GetCommonImage(strlinebg);

        var btn = GoHelper.Get<Button>(transform, "btn_private");
        // Listeners are cleared here, so a reused row keeps a single private-chat handler.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            SingletonMonoBehaviour<UIMgr>.Instance.Show<ChatView>(enChatTab.Friend);
            AppFacade.Instance.SendNotification("view_chat_private", FriendInfo);
        });


        SocialMediator socialMediator = AppFacade.Instance.RetrieveMediator("SocialMediator") as SocialMediator;


        var tog = GoHelper.Get<Toggle>(transform, "tog_check");
        // The checked state is read back from SocialMediator on each init, so a row scrolled out
        // and rebuilt keeps its selection.
        bool bInSet = socialMediator.IsInDeleteList(FriendInfo.uid);

        tog.isOn = bInSet;
        tog.onValueChanged.RemoveAllListeners();
        tog.onValueChanged.AddListener((isOn) =>
        {
            MgrHelper.Sound.PlayOnClick();
            // The notification body pairs the new checked state (Key) with this friend's uid
            // (Value).
            KeyValuePair<bool, int> kv = new KeyValuePair<bool, int>(isOn, FriendInfo.uid);
            AppFacade.Instance.SendNotification("VIEW_FRIEND_DEL_SELECT", kv);
        });
    }
}
