using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 单机游戏广播类型
/// </summary>
public  class SingleGameConst
{
    public SingleGameConst()
    {
    }

    //需要用户响应的选牌协议

    /// <summary>
    /// 请求移动
    /// </summary>
	public static string TOPIC_REQUEST_MOVE = "TOPIC_REQUEST_MOVE";
 
}
