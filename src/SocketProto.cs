using System;

/* 服务器到客户端 或 客户端发送接口 */
public class SocketTempVo
{
    public string action { get; set; }  //消息类型
    public object payload { get; set; }    //数据
    public bool reply { get; set; }  //是否回复
}
public class SocketTempMsgVo
{
    public string msgId { get; set; }  //ID
    public SocketTempVo vo { get; set; }  
}

public class ErrorMsg
{
  public string message { get; set; }  //詳細
  public Object data	{ get; set; }  // 굳이 解釈しない
}

public class SocketErrorMsg
{
  public string code { get; set; }       //エラーコード
  public string action { get; set; }     //SocketActionと同じ
  public ErrorMsg error_data	{ get; set; }
}

public class Pong
{

}

public class MessageWaitingResVo
{
    public string action { get; set; }  //対応リクエストメソッド
    public int timestamp { get; set; }  //バリデーション用タイムスタンプ
}

public class AppFocusReq
{
    public bool focus;
}

public class AppFocusRes
{

}
