/*
 * Fills one row of the add-friend list from a BriefUserInfoVo. Widgets are looked up only on the
 * first InitView, and every widget use is null-checked, so rows whose prefab lacks a child still
 * fill. Listeners are cleared and re-added on each call, so clicks act on the friend now shown.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class FriendAddItemView : MonoBehaviour
{
    /// <summary>
    /// Set on the first InitView so that Initwidget runs once per component.
    /// </summary>
    private bool m_bInit = false;
    private Image m_flag;
    private Image m_head;
    private TextMeshProUGUI m_level;
    private Text m_name;
    private TextMeshProUGUI m_state;
    private TButton m_addBtn;
    private Transform m_titleTrans;
    private Image m_title;


    private void Initwidget()
    {
        m_flag = GoHelper.Get<Image>(transform, "img_flag");
        m_head = GoHelper.Get<Image>(transform, "img_avatar");
        m_level = GoHelper.Get<TextMeshProUGUI>(transform, "txt_lv");
        m_name = GoHelper.Get<Text>(transform, "txt_name");
        m_state = GoHelper.Get<TextMeshProUGUI>(transform, "txt_online_time");
        m_addBtn = GoHelper.Get<TButton>(transform, "btn_pass");
        m_titleTrans = GoHelper.Get<Transform>(transform, "pan_title");
        if(m_titleTrans != null)
        {
            m_title = GoHelper.Get<Image>(m_titleTrans, "img_title"); 
        }
    }


    public void InitView(BriefUserInfoVo friend)
    {
        if (m_bInit == false)
        {
            m_bInit = true;
            Initwidget();
        }

        // Looked up on every call, unlike the other widgets.
        TButton bg = GoHelper.Get<TButton>(transform, "img_bg_avatar");
        if (bg != null)
        {
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            bg.onClick.RemoveAllListeners();
            bg.onClick.AddListener(() =>
            {
                UIMgr.Instance.Show<OtherPlayerInfoView>(friend.uid);
            });
        }

        if (m_flag != null)
        {
        }

        if (m_head != null)
        {
            m_head.sprite = AtlasUtil.GetAvatar(friend.role);
        }

        if (m_level != null)
        {
            m_level.text = friend.level.ToString();
        }

        if (m_name != null)
        {
            UIHelper.SetText(m_name, friend.name);
        }

        if (m_state != null)
        {
            UIHelper.SetText(m_state, TimeHelper.Timestamp2MialTime(friend.lastDateline));
        }

        if (m_addBtn != null)
        {
            m_addBtn.onClick.RemoveAllListeners();
            // A click disables the button, so it is re-enabled here and a reused row starts
            // clickable again.
            m_addBtn.interactable = true;
            m_addBtn.onClick.AddListener(() =>
            {
                // FriendAddMediator handles this by inviting the friend and removing them from the
                // recommendations.
                AppFacade.Instance.SendNotification("VIEW_FRIEND_ADD_SEND_ADD", friend);
                m_addBtn.interactable = false;
            });
        }

        if(m_titleTrans != null)
        {
            // A title id of zero or less hides the title panel. A positive id loads its image
            // through TitleCfg.
            if (friend.title <= 0)
            {
                m_titleTrans.gameObject.SetActive(false);
            }
            else
            {
                m_titleTrans.gameObject.SetActive(true);
                if(m_title != null)
                {
                    m_title.sprite = AtlasUtil.GetTitle(TitleCfg.GetImgName(friend.title));
                }
            }

        }
    }
}
