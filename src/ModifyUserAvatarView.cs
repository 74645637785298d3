/*
 * Avatar picker with four toggles named bg_avatar_1 to bg_avatar_4. Initwidget must run first: it
 * fills the toggle list and wires the listeners that record a 1-based selection and refresh the
 * highlight. SetAvatars paints the first four Avatars entries onto the toggles. SetAvatar
 * highlights the current Avatar. The change button sends the selected AvatarCfgVo as
 * VIEW_USER_CHANGE_AVATAR_ON_CLICK.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using UnityEngine;

public class ModifyUserAvatarView : MonoBehaviour {
    /// <summary>
    /// Index 0 to 3 corresponds to bg_avatar_1 to bg_avatar_4.
    /// </summary>
    private List<Toggle> toggles = new List<Toggle>();
    /// <summary>
    /// 1-based selection, where 0 means nothing has been picked yet.
    /// </summary>
    private int m_selectAvatar;

    public int Avatar { get; set; }

    public List<AvatarCfgVo> Avatars { get; set; }


    public void Initwidget()
    {
        toggles.Clear();
        for (int i = 1; i <= 4; i++)
        {
            Toggle tog = GoHelper.Get<Toggle>(transform, string.Format("bg_avatar_{0}", i));
            toggles.Add(tog);
        }

        Toggle tog1 = GoHelper.Get<Toggle>(transform, string.Format("bg_avatar_{0}", 1));
        tog1.onValueChanged.RemoveAllListeners();
        // Only a switch to on is handled. SetSelelctAvatar turns the other toggles off, which
        // fires their listeners with false, and this guard ignores those calls.
        tog1.onValueChanged.AddListener((value) =>
        {
            if (value)
            {
                tog1.isOn = true;
                m_selectAvatar = 1;
                SetSelelctAvatar();
            }
        });

        Toggle tog2 = GoHelper.Get<Toggle>(transform, string.Format("bg_avatar_{0}", 2));
        tog2.onValueChanged.RemoveAllListeners();
        tog2.onValueChanged.AddListener((value) =>
        {
            if (value)
            {
                tog2.isOn = true;
                m_selectAvatar = 2;
                SetSelelctAvatar();
            }
        });

        Toggle tog3 = GoHelper.Get<Toggle>(transform, string.Format("bg_avatar_{0}", 3));
        tog3.onValueChanged.RemoveAllListeners();
        tog3.onValueChanged.AddListener((value) =>
        {
            if (value)
            {
                tog3.isOn = true;
                m_selectAvatar = 3;
                SetSelelctAvatar();
            }
        });
        Toggle tog4 = GoHelper.Get<Toggle>(transform, string.Format("bg_avatar_{0}", 4));
        tog4.onValueChanged.RemoveAllListeners();
        tog4.onValueChanged.AddListener((value) =>
        {
            if (value)
            {
                tog4.isOn = true;
                m_selectAvatar = 4;
                SetSelelctAvatar(); 
            }
        });
        TButton change = GoHelper.Get<TButton>(transform, "btn_change");
        change.onClick.RemoveAllListeners();
        change.onClick.AddListener(() =>
        {
            // Selection 3 sends Avatars[2]. Avatars must hold at least as many entries as the
            // selected index.
            if (m_selectAvatar > 0)
            {
                AvatarCfgVo vo = Avatars[m_selectAvatar - 1];
                AppFacade.Instance.SendNotification("VIEW_USER_CHANGE_AVATAR_ON_CLICK", vo);
            }
        });
    }

    /// <summary>
    /// Requires Initwidget to have run and Avatars to hold at least four entries.
    /// </summary>
    public void SetAvatars()
    {
        for (int i = 1; i <= 4; i++)
        {
            Toggle tog = toggles[i - 1];

            int id = Avatars[i - 1].id;

            Transform avatar = tog.transform.Find("img_avatar");
            avatar.GetComponent<Image>().sprite = AtlasUtil.GetAvatar(id);
        }
    }

    /// <summary>
    /// The current avatar's toggle is locked on and made non-interactable, so clicking it again
    /// cannot turn it off. All other toggles are cleared.
    /// </summary>
    public void SetAvatar()
    {
        for (int i = 1; i<=4 ;i ++)
        {
            Toggle tog = toggles[i - 1];
            Transform avatar = tog.transform.Find("anim_hola");
            if (Avatar == i)
            {
                avatar.gameObject.SetActive(true);
                tog.isOn = true;
                tog.interactable = false;
            }
            else
            {
                avatar.gameObject.SetActive(false);
                tog.isOn = false;
                tog.interactable = true;
            }
        }
    }

    /// <summary>
    /// Same highlighting as SetAvatar but driven by m_selectAvatar, and it plays the click sound
    /// for the selected toggle.
    /// </summary>
    public void SetSelelctAvatar()
    {
        for (int i = 1; i <= 4; i++)
        {
            Toggle tog = toggles[i - 1];
            Transform avatar = tog.transform.Find("anim_hola");
            if (m_selectAvatar == i)
            {
                avatar.gameObject.SetActive(true);
                tog.isOn = true;
                tog.interactable = false;
                MgrHelper.Sound.PlayOnClick();

            }
            else
            {
                avatar.gameObject.SetActive(false);
                tog.isOn = false;
                tog.interactable = true;
            }
        }
    }
}
