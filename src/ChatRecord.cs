/*
 * Holds one chat message's sender uid, type, text, emoji and time.
 */
using UnityEngine;

public class ChatRecord
{
    public int uid;
    public string messageType;
    public string text;
    public int emojiId;
    public int time;
}
