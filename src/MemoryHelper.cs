/*
 * Only stops game sound effects through MgrHelper.Sound.
 */
using UnityEngine;

public class MemoryHelper
{
    /// <summary>
    /// 停止游戏音效
    /// </summary>
    public static void ClearMemory()
    {
        MgrHelper.Sound.StopGameEffect();
    }
}
