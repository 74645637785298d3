using UnityEngine;

/// <summary>
/// Game-wide state: the current phase, the server address from the config call, the loading
/// tasks that gate the start button, the connect-error window and restarts, and the app's
/// background time that the socket heartbeat checks from its own thread.
/// </summary>
public class GameMgr : MonoBehaviour
{
    /// <summary>
    /// Seconds the loading chain may run without finishing before LoadingMediator starts it over.
    /// </summary>
    private const float LoadingTimeout = 60f;
    /// <summary>
    /// Server seconds in the background before the socket is dropped, in the hall and at a table.
    /// </summary>
    private const int HallDissFocusTimeout = 300;
    private const int GameDissFocusTimeout = 60;

    private volatile enGameState m_state = enGameState.None;
    private readonly bool[] m_loadingTasks = new bool[System.Enum.GetValues(typeof(enLoadingTask)).Length];
    private float m_loadingTime;
    private bool m_isConnectErrorShown;

    private volatile bool m_isDissFocus;
    private volatile bool m_needSendDissFocus;
    private int m_dissFocusTime;

    /// <summary>
    /// The game config from config_get; its server address is "host:port".
    /// </summary>
    public GameConfig ServUrl { get; set; }

    /// <summary>
    /// Setting Loading starts the loading timeout again, so each attempt gets the full time.
    /// </summary>
    public enGameState State
    {
        get { return m_state; }
        set
        {
            m_state = value;
            if (value == enGameState.Loading)
            {
                m_loadingTime = 0f;
            }
        }
    }

    public void SetLoadingTaskState(enLoadingTask task, bool state)
    {
        m_loadingTasks[(int)task] = state;
    }

    /// <summary>
    /// True once every loading task is done.
    /// </summary>
    public bool IsFinishLoading()
    {
        foreach (bool done in m_loadingTasks)
        {
            if (!done)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Loads the prefabs the first hall screens open, then calls back.
    /// </summary>
    public void Preload(LoadNativeResCallBack callback)
    {
        SingletonMonoBehaviour<UIMgr>.Instance.PreloadUI();
        callback();
    }

    /// <summary>
    /// One window at a time: errors reported while it is open are dropped. Its button restarts
    /// the game at the waiting panel, which logs in again.
    /// </summary>
    public void PopConnectErrorWindow(string msg)
    {
        if (m_isConnectErrorShown)
        {
            return;
        }
        m_isConnectErrorShown = true;
        Debug.Log("PopConnectErrorWindow: " + msg);
        MessageBoxCallback callback = new MessageBoxCallback();
        callback.content = msg;
        callback.middleName = I18nCfg.GetI18nWithLang("txt_sure");
        callback.middleBtnCb = () =>
        {
            RestartGame(true);
        };
        SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(callback);
    }

    /// <summary>
    /// Stops the background work and the socket, clears the loading tasks, the error window's
    /// flag and the hall's popup queue, marks the hall's next open as a first one, closes every view
    /// (the hall too) and opens the loading screen again, whose Awake registers fresh proxies.
    /// isWaiting is LoadingView's Data: true skips the launch animation.
    /// </summary>
    public void RestartGame(bool isWaiting)
    {
        m_isConnectErrorShown = false;
        TaskThread.Instance.StopThreadTask();
        NetHelper.Instance.Disconnect();
        for (int i = 0; i < m_loadingTasks.Length; i++)
        {
            m_loadingTasks[i] = false;
        }
        // The hall's queue is emptied first: a window closed below would open the next one.
        PopWindowMgr.Instance.Clear();
        // The hall opened after the restart counts as a first open again.
        HallMediator hallMediator = AppFacade.Instance.RetrieveMediator(HallMediator.NAME) as HallMediator;
        if (hallMediator != null)
        {
            hallMediator.ResetFirstOpenState();
        }
        UIMgr uiMgr = SingletonMonoBehaviour<UIMgr>.Instance;
        uiMgr.CloseAllUI();
        uiMgr.Close<HallView>();
        uiMgr.Show<LoadingView>(isWaiting);
    }

    public void Interval3SQuitGame()
    {
        Invoke("QuitGame", 3f);
    }

    private void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Tells the server whether the app is in front. Going to the background is sent from the
    /// heartbeat thread, since the main thread may be paused then.
    /// </summary>
    public void SendAppFocus(bool focus)
    {
        m_needSendDissFocus = false;
        AppFocusReq req = new AppFocusReq();
        req.focus = focus;
        NetHelper.Instance.Send<AppFocusRes>("appFocus", req, new SocketCallBackOne<AppFocusRes>((AppFocusRes res) =>
        {
        }));
    }

    /// <summary>
    /// True once after the app went to the background, until SendAppFocus runs.
    /// </summary>
    public bool NeedSendDissFocus()
    {
        return m_isDissFocus && m_needSendDissFocus;
    }

    public bool NeedDissFocusInHall()
    {
        return IsDissFocusLonger(enGameState.Hall, HallDissFocusTimeout);
    }

    public bool NeedDissFocusInGame()
    {
        return IsDissFocusLonger(enGameState.Game, GameDissFocusTimeout);
    }

    private bool IsDissFocusLonger(enGameState state, int timeout)
    {
        return m_isDissFocus && m_state == state && TJTimeMgr.Instance.GetServerTime() - m_dissFocusTime > timeout;
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            m_dissFocusTime = TJTimeMgr.Instance.GetServerTime();
            m_needSendDissFocus = true;
            m_isDissFocus = true;
        }
        else if (m_isDissFocus)
        {
            m_isDissFocus = false;
            if (m_state == enGameState.Hall || m_state == enGameState.Game)
            {
                SendAppFocus(true);
            }
        }
    }

    /// <summary>
    /// While loading has not finished, LoadingMediator is asked to start over each time the
    /// timeout passes.
    /// </summary>
    void Update()
    {
        if (m_state != enGameState.Loading || IsFinishLoading())
        {
            return;
        }
        m_loadingTime += Time.deltaTime;
        if (m_loadingTime >= LoadingTimeout)
        {
            m_loadingTime = 0f;
            AppFacade.Instance.SendNotification("VIEW_LOADING_CHECK_AGAIE");
        }
    }
}
