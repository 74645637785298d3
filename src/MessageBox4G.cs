/// <summary>
/// Body of VIEW_LOADING_DOWNLOAD_4G_BOX: a byte count and a callback.
/// </summary>
public class MessageBox4G {
	public MessageBox4GCallBack m_callback;
	public long m_bytecount;
}
