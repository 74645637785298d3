/// <summary>
/// String constants that name notification kinds; because they are const, their values are copied
/// into compiled callers, so changing one needs those callers rebuilt. Most values repeat their
/// identifier, but GUILD_ANSWER holds "guild_answer_s" and VIP_GIFT holds "VIP_UPGRADE", so any
/// matching on text must use these values, not the constant names.
/// </summary>
public class NotiType
{
	public const string MAIL_NEW = "MAIL_NEW";
	public const string GUILD_MEMBER_REQUEST = "GUILD_MEMBER_REQUEST";
	public const string GUILD_ANSWER = "guild_answer_s";
	public const string GUILD_KICK = "GUILD_KICK";
	public const string GUILD_DISMISS = "GUILD_DISMISS";
	public const string GUILD_CHANGE_ROLE = "GUILD_CHANGE_ROLE";
	public const string MISSION_COMPLETE =  "MISSION_COMPLETE";
	public const string ACTIVITY_NEW = "ACTIVITY_NEW";
	public const string ACHIEVEMENT_COMPLETE = "ACHIEVEMENT_COMPLETE";
	public const string FRIEND_REQUEST = "FRIEND_REQUEST";
	public const string FRIEND_NEW = "FRIEND_NEW";
	public const string VIP_GIFT = "VIP_UPGRADE";
	public const string TITLE_UPDATE = "TITLE_UPDATE";
	public const string LEVEL_UPGRADE = "LEVEL_UPGRADE";
	public const string MONTH_CARD_ACTIVATED = "MONTH_CARD_ACTIVATED";
	public const string EVENT_COMPLETE = "EVENT_COMPLETE";
	public const string ROLE_UPDATE = "ROLE_UPDATE";
}
