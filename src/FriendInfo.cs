/*
 * Shapes of the friend-info exchange: the request is empty, and the reply's result holds the
 * friend list and the pending invitations. FriendProxy.OnRecv copies each list into its own state
 * only when that list is non-null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class FriendInfoReq
{
}

[Serializable]
public class FriendInfoRes
{
    public FriendInfoResult result { get; set; }
}

public class FriendInfoResult
{
    public List<BriefUserInfoVo> friends { get; set; }
    public List<FriendInfoInvitation> invitation { get; set; }
}

[Serializable]
public class FriendInfoInvitation
{
    public BriefUserInfoVo inviterProfile { get; set; }
    public int id { get; set; }
    public int inviterUid { get; set; }
    public int inviteeUid { get; set; }
    public int dateline { get; set; }
    public int lastDateline { get; set; }
    public string status { get; set; }
}
