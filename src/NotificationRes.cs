/// <summary>
/// Settable property holders: an announcement wraps one message with a text per locale, and a
/// notification pairs a name with a single data record that carries fields for several notification
/// kinds.
/// </summary>
public class AnnouncementRes
{
	public AnnouncementRes ()
	{
	}
	public AnnouncementMessage message{
		get;
		set;
	}
}


public class AnnouncementMessage
{
	public AnnouncementMessage ()
	{
	}
	/// <summary>
	/// Each locale has its own property, and nothing here falls back from one to the other.
	/// </summary>
	public string en_US{
		get;
		set;
	}
	public string zh_TW{
		get;
		set;
	}
}
public class NotificationRes
{
	public NotificationRes ()
	{
	}
	public string name{
		get;
		set;
	}
	public NotificationData data{
		get;
		set;
	}
}
public class NotificationData
{
	public NotificationData ()
	{
	}
	/// <summary>
	/// Every field but name is an int, so any field left unset reads as 0 rather than null.
	/// </summary>
	public int id{
		get;
		set;
	}
	public int uid{
		get;
		set;
	}
	public int mailId{
		get;
		set;
	}
	public int achievementId{
		get;
		set;
	}
	public int role{
		get;
		set;
	}
	public string name{
		get;
		set;
	}
	public int vip{
		get;
		set;
	}
	public int title{
		get;
		set;
	}
	public int endDateline{
		get;
		set;
	}
	public int eventId{
		get;
		set;
	}
	public int level{
		get;
		set;
	}
}
