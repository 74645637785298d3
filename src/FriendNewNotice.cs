/// <summary>
/// Payload of the newFriend_s push, holding the new friend's profile.
/// </summary>
public class FriendNewNotice
{
    public BriefUserInfoVo profile { get; set; }
}
