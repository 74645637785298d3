/*
 * Shows a one-button notice whose text and optional callback come from a SimpleMessageBoxContent
 * in Data. The OK button hides the box and then runs the callback, while the close button and the
 * back key only hide it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text and optional OK-button action; a null CallBack makes OK just close the box.
/// </summary>
public class SimpleMessageBoxContent
{   
    public string Content
    {
        get;set;
    }

    public MessageBoxMiddleBtnCallback CallBack
    {
        get;set;
    }
}

public class SimpleMessageBoxView : UIView
{
    Text m_content;
    Button m_okBtn;

    public SimpleMessageBoxView() : base(UIType.PopMsg, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_SimpleMessageBox";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    public override void Awake(GameObject go)
    {
        m_content = transform.Get<Text>("txt_content");
        m_okBtn = transform.Get<Button>("btn_sure");

        Button closeBtn = transform.Get<Button>("btn_close");
        closeBtn.onClick.AddListener(() => {
            Hide();
        });
    }

    public override void Active()
    {
        base.Active();

        SetData();
        PopupHelper.Popup(this, transform.Find("pan_content"),true);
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

    void SetData()
    {
        if (m_content)
        {
            m_content.text = GetData().Content;
        }

        if (m_okBtn != null)
        {
            // The callback is read once here, so the click uses the action that was present when
            // the box was shown.
            var del = GetData().CallBack;
            m_okBtn.gameObject.SetActive(true);
            m_okBtn.onClick.RemoveAllListeners();
            m_okBtn.onClick.AddListener(() =>
            {
                // Hiding starts first, so the fade is already under way when the callback runs.
                Hide();
                if (del != null)
                {
                    del();
                }

            });
        }
    }

    public override void OnkeyDownBack()
    {
        Hide();
    }

    SimpleMessageBoxContent GetData()
    {
        // Returns null when Data is not a SimpleMessageBoxContent.
        return this.Data as SimpleMessageBoxContent;
    }
}
