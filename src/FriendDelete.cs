/*
 * Request and empty response bodies for deleting friends, where uids holds a comma-joined uid
 * string.
 */
using System;

[Serializable]
public class FriendDelReq
{
    public string uids { get; set; }
}

[Serializable]
public class FriendDelRes
{
}
