using System;

/// <summary>
/// friendRespondRequest
/// </summary>
[Serializable]
public class FriendResReqReq
{
    /// <summary>
    /// Invitation id from FriendInfoInvitation.id, not a player uid.
    /// </summary>
    public int id { get; set; }

    /// <summary>
    /// The shown callers send "accept" or "reject".
    /// </summary>
    public string answer { get; set; }
}


/// <summary>
/// friendRespondRequest_s
/// </summary>
[Serializable]
public class FriendResReqRes
{
    /// <summary>
    /// Reply to friendRespondRequest; callers ignore its contents.
    /// </summary>
    public int uid { get; set; }
}
