/// <summary>
/// The role's animations on the result screen, by their index in ResultView's clip names (Idle,
/// Hi, Win, Lose).
/// </summary>
public enum B2TableRoleAniType
{
	Win = 2,
	Lose = 3,
}
