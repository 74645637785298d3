/*
 * Data shapes for the task feature's server messages: a task info result with activity points,
 * claimed activity boxes and a string-keyed task map, plus request and response pairs for
 * completing a task and claiming an activity box, whose constructors start reward lists empty
 * rather than null.
 */
using System.Collections.Generic;

[System.Serializable]
public class TaskVo
{
    // 任务id
    public int id { get; set; }
    // 任务当前值
    public int value { get; set; }
    // 是否完成
    public bool isDone { get; set; }
}

public class TaskInfoResult
{
    // 活跃度
    public int activity { get; set; }
    // 已领取的活跃度宝箱列表
    public List<string> rewardedActivity { get; set; }
    // 任务列表: 完成状态和数值
    public Dictionary<string,TaskVo> status { get; set; }
}


[System.Serializable]
public class TaskInfoRes
{
	public TaskInfoResult result;
}

[System.Serializable]
public class TaskCompleteReq
{
	// 任务ID
	public int id { get; set; }
}

[System.Serializable]
public class TaskCompleteRes
{
	public TaskCompleteRes()
	{
		result = new List<RewardVo>();
	}
	public List<RewardVo> result { get; set; }
}

[System.Serializable]
public class TaskBoxRewardReq
{
	// 宝箱对应活跃度
	public int activity { get; set; }
}

[System.Serializable]
public class TaskBoxRewardRes
{
	public TaskBoxRewardRes()
	{
		result = new List<RewardVo>();
	}
	public List<RewardVo> result { get; set; }
}
