/// <summary>
/// A message the player writes in the chat window: the private chat's player (0 on the other
/// channels) and either a text or a sticker (emojiId not 0).
/// </summary>
public class MessageItem
{
    public int uid;
    public string text;
    public int emojiId;
}
