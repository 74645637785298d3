/// <summary>
/// App settings. PackageName and UpdateMode are this build's own and are what the editor bridges
/// report back; the rest comes from the SDK's AppInfo through SetAppInfo, which Main calls before
/// the loading screen opens.
/// </summary>
public class AppConst
{
    public static string PackageName = "com.galrovex.big2";

    /// <summary>
    /// False skips the asset update check.
    /// </summary>
    public static bool UpdateMode = false;

    /// <summary>
    /// Base address of the HTTP calls; the game key is appended to it.
    /// </summary>
    public static string AppUrl = string.Empty;

    public static string GameKey = string.Empty;

    public static string PayStore = string.Empty;

    public static string LoginType = string.Empty;

    /// <summary>
    /// An empty package name in the info keeps this build's own.
    /// </summary>
    public static void SetAppInfo(AppInfo info)
    {
        UpdateMode = info.update;
        AppUrl = info.appUrl;
        GameKey = info.gameKey;
        PayStore = info.payStore;
        LoginType = info.loginType;
        if (!string.IsNullOrEmpty(info.packageName))
        {
            PackageName = info.packageName;
        }
    }
}
