/// <summary>
/// Action names sent to and pushed by the server, as UserProxy uses them; each value is its
/// constant's name and must match the server exactly.
/// </summary>
public class RequestEvent
{
    //客户端请求
    public const string userGet = "userGet";
    public const string userImportantInfo = "userImportantInfo";
    public const string userProfile = "userProfile";
    public const string userFullProfile = "userFullProfile";
    public const string userInitialize = "userInitialize";
    public const string userNameRandom = "userNameRandom";
    public const string userUpdateTitle = "userUpdateTitle";
    public const string userUpdateAutoNextGame = "userUpdateAutoNextGame";
    public const string userUpdateUseHighLevelAiAuto = "userUpdateUseHighLevelAiAuto";
    public const string userEnterInviteCode = "userEnterInviteCode";
    public const string userEventLog = "userEventLog";
    public const string userBankruptcyAid = "userBankruptcyAid";
    public const string userVipGiftCollect = "userVipGiftCollect";
    public const string levelRewardReward = "levelRewardReward";
    public const string updateLocale = "updateLocale";

    //服务器通知
    public const string userKicked_s = "userKicked_s";
    public const string announcement_s = "announcement_s";
    public const string trophy_s = "trophy_s";
}
