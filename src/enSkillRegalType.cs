/// <summary>
/// The skills whose bonus SkillRegalView shows after a hand, by skill type id.
/// </summary>
public enum enSkillRegalType
{
    enWin = 1,
    enLose = 2,
}
