/*
 * Shows a titled message box filled from a MessageBoxTitleCallback given as the view's Data.
 * Active reads Data and hides right away when it is missing; otherwise it sets the title and body,
 * wires the buttons and plays the popup. Each of the three buttons appears only when its callback
 * is set, and a click plays the click sound, runs the callback and hides the box. The left
 * callback is also bound to the back key.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Content for the titled box; a null button callback hides that button.
/// </summary>
public class MessageBoxTitleCallback
{
    public string title = string.Empty;
    public string content = string.Empty;

    public MessageBoxLeftBtnCallback leftBtnCb;
    public MessageBoxRightBtnCallback rightBtnCb;
    public MessageBoxMiddleBtnCallback middleBtnCb;
}

public class MessageBoxViewWithTitle : UIView
{
    Text m_title;
    Text m_content;

    Button m_leftBtn;
    Button m_rightBtn;
    Button m_middleBtn;

    MessageBoxTitleCallback m_callback;
    /// <summary>
    /// Back-key handler that mirrors the left button, null when the left callback is unset.
    /// </summary>
    MessageBoxLeftBtnCallback m_OnkeyDownBackCallBack;

    public MessageBoxViewWithTitle() : base(UIType.PopMsg, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UIMessageBoxTitle";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    public override void Awake(GameObject go)
    {
        m_title = transform.Get<Text>("txt_title");
        m_content = transform.Get<Text>("txt_content");
        m_leftBtn = transform.Get<Button>("btn_left");
        m_rightBtn = transform.Get<Button>("btn_right");
        m_middleBtn = transform.Get<Button>("btn_middle");
    }

    public override void Active()
    {
        base.Active();

        if (!InitData())
        {
            Hide();
            return;
        }

        SetData();

        PopupHelper.Popup(this, transform.Find("pan_content"),true);
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        // The base Hide runs only after the fade on pan_content ends; the callback object stays
        // assigned until the next Active replaces it.
        PopupHelper.Fade(this, transform.Find("pan_content"), () =>
        {
            base.Hide();
        });
    }

    bool InitData()
    {
        // Casting a null Data gives null, so missing Data makes Active hide the box.
        m_callback = (MessageBoxTitleCallback)Data;
        if (m_callback == null)
        {
            return false;
        }
        return true;
    }

    void SetData()
    {
        // Unity's bool test on a component skips labels that were not found in the prefab.
        if (m_title)
        {
            m_title.text = m_callback.title;
        }
        if (m_content)
        {
            m_content.text = m_callback.content;
        }

        if (m_leftBtn != null && m_callback.leftBtnCb != null)
        {
            m_leftBtn.gameObject.SetActive(true);
            // Listeners are cleared so a reused view does not keep handlers from an earlier
            // message.
            m_leftBtn.onClick.RemoveAllListeners();
            m_leftBtn.onClick.AddListener(() =>
            {
                MgrHelper.Sound.PlayOnClick();
                m_callback.leftBtnCb();
                Hide();
            });

            m_OnkeyDownBackCallBack = () =>
            {
                MgrHelper.Sound.PlayOnClick();
                m_callback.leftBtnCb();
                Hide();
            };
        }
        else
        {
            // With no left callback the back key does nothing.
            m_OnkeyDownBackCallBack = null;
            m_leftBtn.gameObject.SetActive(false);
        }
        if (m_rightBtn != null && m_callback.rightBtnCb != null)
        {
            m_rightBtn.gameObject.SetActive(true);
            m_rightBtn.onClick.RemoveAllListeners();
            m_rightBtn.onClick.AddListener(() =>
            {
                MgrHelper.Sound.PlayOnClick();
                m_callback.rightBtnCb();
                Hide();
            });
        }
        else
        {
            m_rightBtn.gameObject.SetActive(false);
        }
        if (m_middleBtn != null && m_callback.middleBtnCb != null)
        {
            m_middleBtn.gameObject.SetActive(true);
            m_middleBtn.onClick.RemoveAllListeners();
            m_middleBtn.onClick.AddListener(() =>
            {
                MgrHelper.Sound.PlayOnClick();
                m_callback.middleBtnCb();
                Hide();
            });
        }
        else
        {
            m_middleBtn.gameObject.SetActive(false);
        }
    }

    public override void OnkeyDownBack()
    {
        if (m_OnkeyDownBackCallBack != null)
        {
            m_OnkeyDownBackCallBack();
        }
    }
}
