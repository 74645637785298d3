/*
 * Shows a modal confirmation box whose text and up to three buttons come from a MessageBoxCallback
 * passed in as the view's Data. Awake binds the widgets once. Each Active reads Data and closes at
 * once when it is missing; otherwise it fills the box through SetData and plays the popup
 * animation. SetData shows one of three content panels and wires each button that has a callback,
 * so a click runs that callback and then hides the box. The left callback also serves the back
 * key, and the toggle panel records the server time when the player ticks it, keyed by the opening
 * UI's name.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Describes one message box: the flags pick the panel, the strings fill it, and a button is shown
/// only when its callback is non-null.
/// </summary>
public class MessageBoxCallback
{
    /// <summary>
    /// When true the toggle panel is used and the title test in SetData is skipped.
    /// </summary>
    public bool hasTog;
    public bool showClose;
    /// <summary>
    /// Key under which the toggle stores its time; TreasureDetailView reads it back with the same
    /// key to decide whether to skip its sell prompt.
    /// </summary>
    public string openFromUIName = string.Empty;
    public string title = string.Empty;
    public string content = string.Empty;
    /// <summary>
    /// Button labels default to localized texts looked up when the object is created; an empty
    /// label leaves the prefab's own button text unchanged.
    /// </summary>
    public string rightName = I18nCfg.GetI18nWithLang("txt_sure");
    public string middleName = string.Empty;
    public string leftName = I18nCfg.GetI18nWithLang("txt_cancel");

    public MessageBoxLeftBtnCallback leftBtnCb;
    public MessageBoxRightBtnCallback rightBtnCb;
    public MessageBoxMiddleBtnCallback middleBtnCb;
}

/// <summary>
/// 消息确认框
/// </summary>
public class MessageBoxView : UIView
{
    Transform m_panWithTitle;
    Text m_title;
    Text m_contentWithTitle;

    Transform m_panNoTitle;
    Text m_contentNoTitle;

    Transform m_panWithTog;
    Text m_titleWithTog;
    Text m_contentWithTog;
    Toggle m_togCheck;

    TMPro.TextMeshProUGUI m_leftName;
    TMPro.TextMeshProUGUI m_rightName;
    TMPro.TextMeshProUGUI m_middleName;

    TButton m_close;
    TButton m_leftBtn;
    TButton m_rightBtn;
    TButton m_middleBtn;

    MessageBoxCallback m_callback;
    /// <summary>
    /// Handler run by the back key; it holds the left button's action, or null when there is no
    /// left callback.
    /// </summary>
    MessageBoxLeftBtnCallback m_OnkeyDownBackCallBack;

    public MessageBoxView() : base(UIType.Top, UIMode.DoNothing, UICollider.Normal)
    {
        UIPath = PathUtil.GetCommonUIPath("UI_MessageBox");
    }

    public override void Awake(GameObject go)
    {
        m_panWithTitle = transform.Get<Transform>("content_1");
        m_title = m_panWithTitle.Get<Text>("txt_title");
        m_contentWithTitle = m_panWithTitle.Get<Text>("txt_content_1");

        m_panNoTitle = transform.Get<Transform>("content_2");
        m_contentNoTitle = m_panNoTitle.Get<Text>("txt_content_2");

        m_panWithTog = transform.Get<Transform>("content_3");
        m_titleWithTog = m_panWithTog.Get<Text>("txt_title");
        m_contentWithTog = m_panWithTog.Get<Text>("txt_content_1");
        m_togCheck = m_panWithTog.Get<Toggle>("tog_check");
        // Reset before the listener is attached, so this assignment cannot trigger the time write
        // below.
        m_togCheck.isOn = false;
        m_togCheck.onValueChanged.AddListener((on) =>
        {
            // Checking stores the current server time for the opening UI; unchecking stores 0 to
            // clear it.
            int lastTime = on ? TJTimeMgr.Instance.GetServerTime() : 0;
            SettingUtil.SetLastUnautoTipsTime(m_callback.openFromUIName, lastTime);
            MgrHelper.Sound.PlayOnClick();
        });

        m_leftBtn = transform.Get<TButton>("btn_left");
        m_rightBtn = transform.Get<TButton>("btn_right");
        m_middleBtn = transform.Get<TButton>("btn_middle");
        m_leftName = m_leftBtn.Get<TMPro.TextMeshProUGUI>("txt_title");
        m_rightName = m_rightBtn.Get<TMPro.TextMeshProUGUI>("txt_title");
        m_middleName = m_middleBtn.Get<TMPro.TextMeshProUGUI>("txt_title");
        m_close = transform.Get<TButton>("btn_close");
        m_close.onClick.RemoveAllListeners();
        m_close.onClick.AddListener(() => { Hide(); });
    }

    public override void Active()
    {
        base.Active();

        // Without Data the box closes immediately instead of showing text from an earlier message.
        if (!InitData())
        {
            Hide();
            return;
        }

        SetData();
        PopupHelper.Popup(this, transform.Find("pan_content"), true);
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        // The base Hide waits for the fade to finish, but the callback is dropped at once; the
        // button handlers test for null, so a second click during the fade skips the callback.
        PopupHelper.Fade(this, transform.Find("pan_content"),()=> {
            base.Hide();
        });
        m_callback = null;
    }

    bool InitData()
    {
        m_callback = (MessageBoxCallback)Data;
        if (m_callback == null)
        {
            return false;
        }
        return true;
    }

    void SetData()
    {
        // All three panels are hidden first, so exactly one of them is visible once the branches
        // below have run.
        m_close.gameObject.SetActive(m_callback.showClose);
        m_panWithTitle.gameObject.SetActive(false);
        m_panNoTitle.gameObject.SetActive(false);
        m_panWithTog.gameObject.SetActive(false);

        if (m_callback.hasTog)
        {
            m_panWithTog.gameObject.SetActive(true);
            m_titleWithTog.text = m_callback.title;
            m_contentWithTog.text = m_callback.content;
        }
        else
        {
            // An empty title selects the title-less layout; for example title "" with content "X"
            // shows only content_2.
            if (m_callback.title != string.Empty)
            {
                m_panWithTitle.gameObject.SetActive(true);
                m_title.text = m_callback.title;
                m_contentWithTitle.text = m_callback.content;
            }
            else
            {
                m_panNoTitle.gameObject.SetActive(true);
                m_contentNoTitle.text = m_callback.content;
            }
        }

        if (m_leftBtn != null && m_callback.leftBtnCb != null)
        {
            m_leftBtn.gameObject.SetActive(true);
            // Old listeners are removed so a reused view does not keep handlers bound to an
            // earlier message.
            m_leftBtn.onClick.RemoveAllListeners();
            m_leftBtn.onClick.AddListener(() =>
            {
                MgrHelper.Sound.PlayOnClick();
                if (m_callback != null)
                {
                    m_callback.leftBtnCb();
                }
                Hide();
            });
            // The back key repeats exactly what the left button does: sound, callback, then Hide.
            m_OnkeyDownBackCallBack = () =>
            {
                MgrHelper.Sound.PlayOnClick();
                if (m_callback != null)
                {
                    m_callback.leftBtnCb();
                }
                Hide();
            };
            if (m_leftName != null && m_callback.leftName != string.Empty)
            {
                m_leftName.text = m_callback.leftName;
            }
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
                if (m_callback != null)
                {
                    m_callback.rightBtnCb();
                }
                Hide();
            });
            if (m_rightName != null && m_callback.rightName != string.Empty)
            {
                m_rightName.text = m_callback.rightName;
            }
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
                if (m_callback != null)
                {
                    m_callback.middleBtnCb();
                }
                Hide();
            });
            if (m_middleName != null && m_callback.middleName != string.Empty)
            {
                m_middleName.text = m_callback.middleName;
            }
        }
        else
        {
            m_middleBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing when SetData found no left callback.
    /// </summary>
    public override void OnkeyDownBack()
    {
        if (m_OnkeyDownBackCallBack != null)
        {
            m_OnkeyDownBackCallBack();
        }
    }
}
