/*
 * Drives the launch screen by switching panels: a five-second launch timer, a waiting-for-network
 * panel, download progress, a mobile-data size prompt and a start-game state. Awake binds widgets
 * and sends COMMAND_LOADING with this view. Active sends VIEW_LOADING_INIT_VIEW, picks the first
 * panel from the bool in Data, and closes the top bar if it is open. Most Show methods first kill
 * the pending launch timer and call HideAllAnims. Hide sends COMMAND_LOADING_DESTORY and then
 * destroys the UI.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoadingView : UIView
{
    /// <summary>
    /// The two loading commands are registered in the constructor, so they exist before Awake sends
    /// COMMAND_LOADING and Hide sends COMMAND_LOADING_DESTORY.
    /// </summary>
    public LoadingView () : base (UIType.Normal, UIMode.HideOther, UICollider.None)
    {
        UIName = "UI_Launch";
        UIPath = PathUtil.GetUIPath (UIName);
        AppFacade.Instance.RegisterCommand ("COMMAND_LOADING", typeof (LoadingCommand));
        AppFacade.Instance.RegisterCommand ("COMMAND_LOADING_DESTORY", typeof (LoadingDestoryCommand));
    }

    /// <summary>
    /// Retry count that SetProgressValue puts in front of the state text when above zero.
    /// BindWidgets resets it to 0.
    /// </summary>
    public int LoadingTimes { get; set; }

    // launch sequence start
    private Sequence m_lanuchSeq = null;
    /// <summary>
    /// Button component on the view's own root transform. InitView disables it, and only the
    /// no-account branch of ShowGameStart enables it.
    /// </summary>
    private Button m_btnStartGame;
    //登录动画
    private Transform m_5sAnimation;
    private Text m_progressValue;
    private Text m_state;
    //loading
    private Transform m_loadingAnimation;
    //进度条
    private Transform m_download;
    private TextMeshProUGUI m_downloadText;
    private Image m_downloadProcess;
    //等待联网
    private Transform m_waitPan;
    //本地数据加载完成
    private Transform m_messageBox;
    private Transform m_gameStart;
    /// <summary>
    /// Continuation saved by ShowMessageBox. The right button runs it once and then clears it.
    /// </summary>
    private MessageBox4GCallBack m_callBack;
    /// <summary>
    /// Lets ShowGameStart run only once per activation. InitView resets it.
    /// </summary>
    private bool isGameLoading;

    /// <summary>
    /// Restarts the timer. Without StopLanuchSeq, an older timer could still fire and switch to the
    /// waiting panel.
    /// </summary>
    public void Show5sAnim ()
    {
        HideAllAnims ();

        StopLanuchSeq ();
        m_5sAnimation.gameObject.SetActive (true);
        m_lanuchSeq = DOTween.Sequence ();
        m_lanuchSeq
            .AppendInterval (5f)
            .OnComplete (() =>
            {
                // The sequence has completed, so the reference is dropped and StopLanuchSeq has
                // nothing left to kill.
                m_lanuchSeq = null;

                if (!MgrHelper.Game.IsFinishLoading ())
                {
                    //show waiting net
                    ShowWaiting ();
                }
            });
    }

    public void ShowDownload ()
    {
        StopLanuchSeq ();
        HideAllAnims ();
        m_download.gameObject.SetActive (true);
    }

    public void ShowWaiting ()
    {
        StopLanuchSeq ();
        HideAllAnims ();
        m_waitPan.gameObject.SetActive (true);
    }

    /// <summary>
    /// The prompt only hides the waiting panel and does not call HideAllAnims. On Wi-Fi the
    /// callback runs at once and no prompt is shown.
    /// </summary>
    public void ShowMessageBox (MessageBox4G messageBox4G)
    {
        StopLanuchSeq ();
        m_waitPan.gameObject.SetActive (false);
        if (NetHelper.Instance.IsWifi)
        {
            messageBox4G.m_callback ();
        }
        else
        {
            m_messageBox.gameObject.SetActive (true);
            if (messageBox4G != null)
            {
                m_callBack = messageBox4G.m_callback;
            }
            var txtContent = GoHelper.Find<Text> (m_messageBox, "pan_content/txt_size");
            // The byte count is divided by 1024 twice. For example, 5,242,880 bytes shows as 5.00M
            // after the UpdateAssetSize label.
            LanguageVo vo = MultLanguageUtil.Format (new LanguageVo ("{0}：{1:0.00}M", "", "", ""), I18nCfg.UpdateAssetSize,
                messageBox4G.m_bytecount / 1024f / 1024f);
            UIHelper.SetText (txtContent, vo);
        }
    }

    public void ShowGameStart ()
    {
        if (isGameLoading)
        {
            return;
        }
        isGameLoading = true;
        StopLanuchSeq ();

        HideAllAnims ();
        m_gameStart.gameObject.SetActive (true);

        if (m_state != null)
        {
            m_state.text = string.Empty;
        }
        //登录拿到信息 自动加载原来流程
        UserProxy user = AppFacade.Instance.RetrieveProxy (UserProxy.NAME) as UserProxy;
        // A user already in game continues loading automatically. Anyone else must press the start
        // button to send VIEW_LOADING_LOAD_TO_LEVEL.
        if (user.UserInfo != null && user.UserInfo.inGame == true)
        {
            AppFacade.Instance.SendNotification ("VIEW_LOADING_LOAD_TO_LEVEL");
        }
        else
        {
            //没有账户 重新开始点击进入游戏
            m_btnStartGame.onClick.RemoveAllListeners ();
            m_btnStartGame.onClick.AddListener (() =>
            {
                AppFacade.Instance.SendNotification ("VIEW_LOADING_LOAD_TO_LEVEL");
            });
            m_btnStartGame.interactable = true;
        }
    }

    /// <summary>
    /// Values of zero or below clear both texts. For example, value 40, desc "Loading" and
    /// LoadingTimes 2 give progress "40%" and state "2" + LoadingAgain + "Loading40%".
    /// </summary>
    public void SetProgressValue (int value, string desc)
    {
        if (m_state == null || m_progressValue == null)
        {
            return;
        }
        if (value <= 0)
        {
            UIHelper.SetText (m_progressValue, "");
            UIHelper.SetText (m_state, "");
        }
        else
        {
            UIHelper.SetText (m_progressValue, value + "%");
            var loadingTime = LoadingTimes > 0 ? LoadingTimes.ToString () + I18nCfg.LoadingAgain : "";
            UIHelper.SetText (m_state, loadingTime + desc + value + "%");
        }
    }

    /// <summary>
    /// cur and max are byte counts shown in megabytes. For example, 1,048,576 of 4,194,304 shows
    /// 1.00M/4.00M and a fill of 0.25. A max of 0 gives a fill of 0, which avoids dividing by zero.
    /// </summary>
    public void SetDownloadProcess (int cur, int max)
    {
        if (m_downloadText != null)
        {
            string curStr = string.Format ("{0:0.00}M", cur / 1024f / 1024f);
            string maxStr = string.Format ("{0:0.00}M", max / 1024f / 1024f);
            LanguageVo vo = MultLanguageUtil.Format (new LanguageVo ("{0}{1}/{2}", "", "", ""), I18nCfg.UpdateAsset, curStr, maxStr);
            UIHelper.SetText (m_downloadText, vo);
        }
        if (m_downloadProcess != null)
        {
            m_downloadProcess.fillAmount = (max == 0) ? 0f : (float) cur / max;
        }
    }

    /// <summary>
    /// Empty override, so this view takes no action on the back key.
    /// </summary>
    public override void OnkeyDownBack ()
    {

    }

    private void InitView ()
    {
        isGameLoading = false;
        StopLanuchSeq ();

        // Data must hold a bool, otherwise the unboxing cast throws. False shows the launch timer,
        // and true goes straight to waiting.
        var version = (bool) Data;
        if (!version)
        {
            Show5sAnim ();
        }
        else
        {
            ShowWaiting ();
        }
        m_btnStartGame.interactable = false;
    }

    /// <summary>
    /// Hides every panel and the progress text, but not the launch animation, which keeps its
    /// current state.
    /// </summary>
    private void HideAllAnims ()
    {
        m_loadingAnimation.gameObject.SetActive (false);
        m_messageBox.gameObject.SetActive (false);
        m_download.gameObject.SetActive (false);
        m_waitPan.gameObject.SetActive (false);
        m_gameStart.gameObject.SetActive (false);
        m_progressValue.gameObject.SetActive (false);
    }

    public override void Awake (GameObject go)
    {
        base.Awake (go);

        BindWidgets ();

        AppFacade.Instance.SendNotification ("COMMAND_LOADING", this);
        Debug.Log ("--LoadingView Awake");
    }

    private void BindWidgets ()
    {
        LoadingTimes = 0;

        m_5sAnimation = GoHelper.Find<Transform> (transform, "Anim_launch");
        m_progressValue = GoHelper.Find<Text> (transform, "UILoading/txt_loading");
        m_loadingAnimation = GoHelper.Find<Transform> (transform, "UILoading/Anim_Gameloding");
        // The progress text starts at 1% until SetProgressValue changes it.
        UIHelper.SetText (m_progressValue, string.Format ("{0}%", 1));
        m_state = GoHelper.Find<Text> (transform, "txt_state");
        m_download = GoHelper.Find<Transform> (transform, "UILoading/Anim_download");
        m_downloadText = GoHelper.Find<TextMeshProUGUI> (m_download, "img_bg_down/txt_down");
        m_downloadProcess = GoHelper.Find<Image> (m_download, "img_bg_down/img_down");
        m_waitPan = GoHelper.Find<Transform> (transform, "UILoading/Anim_waiting");
        m_messageBox = GoHelper.Find<Transform> (transform, "UILoading/UI_MessageBox");

        Button btn_confirm = GoHelper.Find<Button> (m_messageBox, "pan_content/btn_left");
        Button btn_cancel = GoHelper.Find<Button> (m_messageBox, "pan_content/btn_right");
        // The left button quits the application. The right button closes the prompt and runs the
        // saved callback.
        btn_confirm.onClick.AddListener (() =>
        {
            Application.Quit ();
        });
        btn_cancel.onClick.AddListener (() =>
        {
            m_messageBox.gameObject.SetActive (false);
            if (m_callBack != null)
            {
                m_callBack.Invoke ();
                m_callBack = null;
            }
        });
        m_gameStart = GoHelper.Find<Transform> (transform, "UILoading/Anim_start");
        m_btnStartGame = transform.GetComponent<Button> ();
    }

    /// <summary>
    /// The notification is sent with this view before InitView chooses the first panel.
    /// </summary>
    public override void Active ()
    {
        base.Active ();

        AppFacade.Instance.SendNotification ("VIEW_LOADING_INIT_VIEW", this);

        InitView ();

        var mediator = AppFacade.Instance.RetrieveMediator ("UITopMediator") as UITopMediator;
        if (mediator != null && mediator.IsActive ())
        {
            UIMgr.Instance.Close<UITopView> ();
        }
    }

    #region

    /// <summary>
    /// Killing the sequence stops its OnComplete from running. When no timer is pending, nothing
    /// happens.
    /// </summary>
    public void StopLanuchSeq ()
    {
        if (m_lanuchSeq != null)
        {
            m_lanuchSeq.Kill ();
            m_lanuchSeq = null;
        }
    }
    #endregion
    /// <summary>
    /// Hiding destroys the view rather than keeping it, after notifying COMMAND_LOADING_DESTORY.
    /// </summary>
    public override void Hide ()
    {
        base.Hide ();
        AppFacade.Instance.SendNotification ("COMMAND_LOADING_DESTORY", this);
        UIMgr.Instance.DestroyUI (this);
    }
}
