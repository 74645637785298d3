/*
 * Serializable friend value class that declares no members.
 */
using System;

[Serializable]
public class FriendVo
{
}
