/*
 * Pairs a self uid with a BriefUserInfoVo profile, as plain data.
 */
using UnityEngine;

public class ChatStrange
{
    public int selfUid;

    public BriefUserInfoVo profile;
}
