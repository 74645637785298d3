/// <summary>
/// Same shape as SingleGameRecvVo, with replyMessageId in place of messageId.
/// </summary>
public class SingleGameSendVo {
	public SingleGameSendVo() {}

    public string action { get; set; }
	public object payload { get; set; }
	public string replyMessageId { get; set; }
}
