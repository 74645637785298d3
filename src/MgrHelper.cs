/// <summary>
/// Short access to the managers that Main adds to AppFacade, each kept under its type's name.
/// </summary>
public class MgrHelper
{
    /// <summary>
    /// Nothing is cached: each access asks AppFacade again. Each string must equal the name its
    /// manager was added under.
    /// </summary>
    public static GameMgr Game
    {
        get { return AppFacade.Instance.GetMgr<GameMgr>("GameMgr"); }
    }

    /// <summary>
    /// The key is "B2TableMgr", matching the type, not the property name.
    /// </summary>
    public static B2TableMgr Table
    {
        get { return AppFacade.Instance.GetMgr<B2TableMgr>("B2TableMgr"); }
    }

    public static SoundMgr Sound
    {
        get { return AppFacade.Instance.GetMgr<SoundMgr>("SoundMgr"); }
    }

    public static CfgMgr Cfg
    {
        get { return AppFacade.Instance.GetMgr<CfgMgr>("CfgMgr"); }
    }

    public static UpdaterMgr Updater
    {
        get { return AppFacade.Instance.GetMgr<UpdaterMgr>("UpdaterMgr"); }
    }

    public static TimerMgr Timer
    {
        get { return AppFacade.Instance.GetMgr<TimerMgr>("TimerMgr"); }
    }

    public static ResMgr Res
    {
        get { return AppFacade.Instance.GetMgr<ResMgr>("ResMgr"); }
    }

    public static AtlasMgr Atlas
    {
        get { return AppFacade.Instance.GetMgr<AtlasMgr>("AtlasMgr"); }
    }

    public static MainThreadQueueMgr MainThreadQueueMgr
    {
        get { return AppFacade.Instance.GetMgr<MainThreadQueueMgr>("MainThreadQueueMgr"); }
    }
}
