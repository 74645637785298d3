/// <summary>
/// 成就相关常量
/// </summary>
public class AchievementConst
{
    // 新手成就ID
    public const int NewPlayerID = 11;
}
