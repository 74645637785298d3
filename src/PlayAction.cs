using System;

/// <summary>
/// 出牌显示队列的一步: action runs time seconds after the step before it.
/// </summary>
public class PlayAction
{
    public Action action;

    public float time;

    public PlayAction(Action action, float time)
    {
        this.action = action;
        this.time = time;
    }
}
