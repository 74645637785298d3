/*
 * Holds the data shapes of the guild mission feature: public task progress, personal missions with
 * their assistants, and a request and response pair for each call. Each request carries the guild
 * id plus either a mission entry id or a box threshold. Each response wraps its payload in result.
 */
using UnityEngine;

using System.Collections.Generic;

public class GuildTaskVo
{
    public int id { get; set;}
    public int value { get; set; }
    public bool isDone { get; set; }
}

public class MissionHost
{
	// process of assist
	public string name;
	public bool isDone;
}
/// <summary>
/// One personal mission entry. id identifies the entry and missionId selects its config. value and
/// progress are the numerators shown against the config targets.
/// </summary>
public class MissionData
{
	public int id;
	public int missionId;
	public string status; //任务状态：none, accepted, completed, rewarded
	// for host
	public MissionHost host;
	public List<MissionHost> assistants;
	// 任务进度
	public int value;
	// 协助进度
    public int progress; 

    // 添加协助者
    public void AddAssist(string name, bool isDone)
	{
		// The assistants list is created on the first add, so a mission can start without one.
		MissionHost assist = new MissionHost();
		assist.name = name;
		assist.isDone = isDone;
		if (assistants == null)
		{
			assistants = new List<MissionHost>();
		}
		assistants.Add(assist);
	}
	// 移除协助者
	public void RemoveAssist(string name)
	{
		// assistants must be non-null here, unlike in AddAssist. Only the first matching name is
		// removed. The break right after Remove is required, because continuing a foreach over a
		// list that was just changed would throw InvalidOperationException.
		foreach(MissionHost miss in this.assistants)
		{
			if (miss.name == name)
                {
                    assistants.Remove(miss);
                    break;
                }
            }
        }
    }
	
public class GuildTaskInfoResult
{
    public int activity { get; set; }

    public List<string> rewardedActivity { get; set; }

    public Dictionary<string, GuildTaskVo> status { get; set; }
}

public class GuildMissionPublicInfoReq
{
    public int gid;
}
public class GuildMissionPublicInfoRes
{
	public GuildTaskInfoResult result;
}

public class GuildMissionPublicRewardReq
{
    public int gid;
    public int activity;
}
public class GuildMissionPublicRewardRes
{
    public List<RewardVo> result;
}

public  class GuildMissionPersonalInfoReq
{
    public int gid;
}
public class GuildMissionPersonalInfoResult
{
	public List<MissionData> me;
	public List<MissionData> missionList;
}
public class GuildMissionPersonalInfoRes
{
	public GuildMissionPersonalInfoResult result;
}

public class GuildMissionPersonalAcceptReq
{
    public int gid;
    public int id;
}
public class GuildMissionPersonalAcceptRes
{
    /// <summary>
    /// The accept, assist and give-up responses carry only a bool result, while the reward
    /// responses carry a list of RewardVo.
    /// </summary>
    public bool result;
}

public  class GuildMissionPersonalAssistReq
{
    public int gid;
    public int id;
}
public class GuildMissionPersonalAssistRes
{
	public bool result;
}

public class GuildMissionPersonalGiveUpReq
{
    public int gid;
    public int id;
}
public class GuildMissionPersonalGiveUpRes
{
    public bool result;
}

public class GuildMissionPersonalRewardReq
{
    public int gid;
    public int id;
}
public class GuildMissionPersonalRewardRes
{
    public List<RewardVo> result;
}
