/*
 * Empty request and user-list response for friend recommendations, which SendRecommend stores.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class FriendRecommendReq
{
}

[Serializable]
public class FriendRecommendRes
{
    public List<BriefUserInfoVo> result { get; set; }
}
