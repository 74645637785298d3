using UnityEngine;

/// <summary>
/// The scene's start. It builds the facade and the managers that MgrHelper hands out, asks the SDK
/// for the app settings that fill AppConst, then opens the loading screen, whose own chain runs
/// SDK init and login, the server config, the update check, the local config, the socket and the
/// hall login. Views that are plain objects (RoleView) run their coroutines on Instance.
/// </summary>
public class Main : MonoBehaviour
{
    public static Main Instance { get; private set; }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);

        AppFacade facade = AppFacade.Instance;
        facade.AddMgr<MainThreadQueueMgr>("MainThreadQueueMgr");
        facade.AddMgr<GameMgr>("GameMgr");
        facade.AddMgr<ResMgr>("ResMgr");
        facade.AddMgr<AtlasMgr>("AtlasMgr");
        facade.AddMgr<SoundMgr>("SoundMgr");
        facade.AddMgr<TimerMgr>("TimerMgr");
        facade.AddMgr<CfgMgr>("CfgMgr");
        facade.AddMgr<UpdaterMgr>("UpdaterMgr");
        facade.AddMgr<B2TableMgr>("B2TableMgr");
    }

    void Start()
    {
        ElvoBexBridgingMgr.Instance.AppInfo(new AppInfoCallback((string json) =>
        {
            AppInfo info = JsonUtil.DeserializeJsonToObject<AppInfo>(json);
            AppConst.SetAppInfo(info);
            Application.targetFrameRate = info.frameRate;
            // False plays the launch animation before the waiting panel.
            SingletonMonoBehaviour<UIMgr>.Instance.Show<LoadingView>(false);
        }));
    }
}
