/// <summary>
/// Plain data holder with settable action, untyped payload and messageId string.
/// </summary>
public class SingleGameRecvVo {
	public SingleGameRecvVo() {}

	public string action { get; set; }
	public object payload { get; set; }
	public string messageId { get; set; }
}
