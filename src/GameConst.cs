/*
 * Defines an entry-origin enum and a reward or task status enum numbered 0 to 3.
 */
using UnityEngine;

public class GameConst
{
    public enum EntranceType
    {
        type_fromGame,
        type_fromLogin,
        type_none,
    };

    //奖励状态 任务状态
    public enum enReward
    {
        None = 0,
        Unfinish = 1,      //奖励未完成
        Finished = 2,      //奖励已完成
        Rewarded = 3,      //奖励已领取
    }
}
