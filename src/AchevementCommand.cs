using UnityEngine;

/// <summary>
/// 调用异步控制器
/// 异步控制器根据数据请求接口，修改 Proxy 数据，分发数据事件
/// Mediator 监听事件，操作View
/// AchevementCommand.cs 创建异步控制器
/// </summary>
public class AchevementCommand : SimpleCommand
{
    /// <summary>
    /// The notification body has to be the AchievementView itself; the mediator wraps it and
    /// registers under one fixed NAME.
    /// </summary>
    public override void Execute(INotification noti)
    {
        // The log text names a different command than this one.
        Debug.Log("Command----->ActivityDetailViewCommand.Execute()");
        var view = noti.Body as AchievementView;
        var mediator = new AchievementMediator(view);
        AppFacade.Instance.RegisterMediator(mediator);
    }
}
