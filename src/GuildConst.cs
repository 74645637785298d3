/*
 * Holds string constants for the guild member roles and for accepting or rejecting, as static
 * fields.
 */
using UnityEngine;

public class GuildConst
{
    public static string Leader = "leader";
    public static string Coleader = "coleader";
    public static string Member = "member";

    public static string Reject = "reject";
    public static string Accept = "accept";
}
