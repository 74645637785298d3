#region app

/// <summary>
/// 初始化配置数据
/// </summary>
public class AppInfo
{
    /// <summary>
    /// Nothing in the shown files reads this flag, so its effect lies elsewhere.
    /// </summary>
    public bool debug { get; set; }

    public bool update { get; set; }
    /// <summary>
    /// 帧率
    /// </summary>
    public int frameRate { get; set; }
    /// <summary>
    /// 游戏配置链接地址
    /// </summary>
    public string appUrl { get; set; }
    /// <summary>
    /// 游戏名
    /// </summary>
    public string appName { get; set; }

    public string payStore { get; set; }

    public string secret { get; set; }

    public string gameKey { get; set; }

    public string loginType { get; set; }

    public string packageName { get; set; }
}

#endregion

#region cfg

/// <summary>
/// Request body for the game config lookup. The lower-case property names here and below are kept
/// as they stand; if they are matched by name to serialized fields, renaming one changes what is
/// read or sent.
/// </summary>
public class GameConfigReq
{
    public string store { get; set; }
}

/// <summary>
/// Response wrapper: the config sits one level down under "config", not at the top.
/// </summary>
public class GameConfigRes
{
    public GameConfig config { get; set; }
}

/// <summary>
/// Server address plus the asset value, delivered together in one response.
/// </summary>
public class GameConfig
{
    public ServerConfig server { get; set; }

    public string asset { get; set; }
}

public class ServerConfig
{
    public string address { get; set; }
}

#endregion

#region login

/// <summary>
/// Login payload. In TestUser, versionName is also passed to SettingUtil.SetResVer, so the same
/// string serves as the resource version.
/// </summary>
public class SdkLoginInfo
{
    public TouchUser touchUser { get; set; }

    public string deviceId { get; set; }

    public string versionName { get; set; }

    public string versionCode { get; set; }
}

public class SdkUser
{
    /// <summary>
    /// flag=true 表示已经登录，不是第一次安装
    /// </summary>
    public bool flag { get; set; }

    /// <summary>
    /// flag=false时表示安装首次进入游戏，如果是true表示第一次是google account进入游戏的
    /// </summary>
    public bool isGoogle { get; set; }

    /// <summary>
    /// flag=true该值有效
    /// </summary>
    public TouchUser touchUser { get; set; }
}

/// <summary>
/// 只有手动bind绑定成功后(auto auth 不算)，才会返回这个NetworkUser的对象
/// </summary>
public class NetworkUserRes
{
    /// <summary>
    /// 这个值，只有手动bind绑定成功后(auto auth 不算)，才会返回这个NetworkUser的对象
    /// </summary>
    public NetworkUser networkUser { get; set; }
}

/// <summary>
/// 快速登录用户
/// </summary>
public class TouchUserRes
{
    public TouchUser touchUser { get; set; }
}

/// <summary>
/// TestUser fills the optional ids, avaterUrl and network with empty strings rather than null, and
/// network follows the "" / google / facebook values listed below.
/// </summary>
public class TouchUser
{

    /// <summary>
    /// 用户ID
    /// </summary>
    public string uid { get; set; }

    /// <summary>
    /// 用户名
    /// </summary>
    public string name { get; set; }

    /// <summary>
    /// 游戏服的认证
    /// </summary>
    public string token { get; set; }

    /// <summary>
    /// 用户头像URL
    /// </summary>
    public string avaterUrl { get; set; }

    /// <summary>
    /// 用户ID，用于支付
    /// </summary>
    public string accessToken { get; set; }

   

    /// <summary>
    /// google登录绑定ID
    /// </summary>
    public string googleId { get; set; }

    /// <summary>
    /// FB登录绑定ID
    /// </summary>
    public string facebookId { get; set; }


    public string gamecenterId { get; set; }

    /// <summary>
    /// 判断当前用户是否已经绑定过一次了
    /// ""：记得点击了绑定按钮
    /// google：表示google帐号绑定过
    /// facebook：表示facebook帐号绑定过
    /// </summary>
    public string network { get; set; }
}

/// <summary>
/// Per the NetworkUserRes note, this is only returned after a manual bind succeeds, never after an
/// auto auth.
/// </summary>
public class NetworkUser
{
    public string network { get; set; }


    public string playerId { get; set; }

    public string playerName { get; set; }

    public string playerAvaterUrl { get; set; }

    public string playerToken { get; set; }
}

#endregion
