/*
 * Plain data shapes for a limited purchase activity. The response nests PurchaseInfo, with its
 * datelines and list of reward goals, inside result. Claiming a goal sends its rewardId and gets a
 * list of RewardVo back.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetReward
{
    public int rewardId;
    public List<RewardCfgVo> reward;
    public int gem;
    public bool rewarded;
}
public class PurchaseInfo
{
    public int id;
    public int startDateline;
    public int endDateline;
    public bool expired;
    public List<TargetReward> goals;
    public int curGem;
}

public class LimitPurchaseResult
{
    public PurchaseInfo activity;
}

public class LimitPurchaseRes
{
    public LimitPurchaseResult result;
}

public class LimitPurchaseRewardReq
{
    public int rewardId;
}

public class LimitPurchaseRewardRes
{
    public List<RewardVo> result;
}
