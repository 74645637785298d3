public class NetMsg
{
    public NetMsg( MsgRes res)
    {
        this.res = res;
    }

    public MsgRes res { get; set; }
}

public class MsgReq
{
    public string action { get; set; }  //消息类型ID
    public string payload { get; set; }  //消息Data
    public string messageId { get; set; } //消息唯一ID
    public string replyMessageId { get; set; } //回复消息ID
    public string hash { get; set; }  //Hash值
    public int dateline { get; set; }  //发送时间
}

public class MsgRes
{
    public string action { get; set; }  //消息类型ID
    public string messageId { get; set; } //消息唯一ID
    public string replyMessageId { get; set; } //回复消息ID
    public string payload { get; set; }  //消息Data
    public int dateline { get; set; }  //发送时间
    public string hash { get; set; }  //Hash值
}

public class NetMsgError
{
    public NetMsgErrorVo error { get; set; }
}

public class NetMsgErrorVo
{
    public string code { get; set; }
    public string message { get; set; }
    public NetMsgErrorData data { get; set; }
}

public class NetMsgErrorData
{
    public string originalCode { get; set; }
}
