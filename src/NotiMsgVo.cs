/// <summary>
/// Plain value object that pairs a notification name with its message text, filled through the
/// two-argument constructor or the public setters.
/// </summary>
public class NotiMsgVo
{
	public NotiMsgVo ()
	{
	}

	public NotiMsgVo (string n, string m){
		name = n;
		message = m;
	}
	public string name{
		get;
		set;
	}
	public string message{
		get;
		set;
	}
}
