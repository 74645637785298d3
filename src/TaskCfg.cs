using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local texts and icons of the daily tasks and of the activity boxes.
/// </summary>
public class TaskCfg
{
	public static void Init()
	{
		m_taskNativeCfg.Clear();
		foreach (var itemVo in MgrHelper.Cfg.LoadCfg2List<TaskNativeCfgVo>("task"))
		{
			m_taskNativeCfg.Add(itemVo.id, itemVo);
		}
		m_activityBoxNativeCfg.Clear();
		foreach (var itemVo in MgrHelper.Cfg.LoadCfg2List<TaskActivityBoxCfgVo>("task_activity_box"))
		{
			m_activityBoxNativeCfg.Add(itemVo.activity, itemVo);
		}
	}

	public static string GetTaskIcon(int taskId)
	{
		if (m_taskNativeCfg.ContainsKey(taskId))
		{
			return m_taskNativeCfg[taskId].icon;
		}
		return string.Empty;
	}

	public static LanguageVo GetTaskName(int taskId)
	{
		if (m_taskNativeCfg.ContainsKey(taskId))
		{
			return m_taskNativeCfg[taskId].name;
		}
		return null;
	}

	/// <summary>
	/// The icon of the box opened by reaching the given activity points.
	/// </summary>
	public static string GetTaskActivityBoxIcon(int activity)
	{
		if (m_activityBoxNativeCfg.ContainsKey(activity))
		{
			return m_activityBoxNativeCfg[activity].icon;
		}
		return string.Empty;
	}

	static Dictionary<int, TaskNativeCfgVo> m_taskNativeCfg = new Dictionary<int, TaskNativeCfgVo>();
	static Dictionary<int, TaskActivityBoxCfgVo> m_activityBoxNativeCfg = new Dictionary<int, TaskActivityBoxCfgVo>();
}
