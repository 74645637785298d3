/*
 * Request carrying the target uid for a friend invite, and its empty response.
 */
using System;

[Serializable]
public class FriendInviteReq
{
    public int uid { get; set; }
}

[Serializable]
public class FriendInviteRes
{
}
