/*
 * Search request with type and value strings, and its user-list response.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class FriendSearchReq
{
    public string type { get; set; }

    public string value { get; set; }
}

[Serializable]
public class FriendSearchRes
{
    public List<BriefUserInfoVo> result { get; set; }
}
