/*
 * Fills the level-up popup and claims its reward. On init it stores and shows the level, reads
 * that level's coin and gem rewards from the server config, and shows the next level that has any
 * reward. A reward request sends the stored level through UserProxy. Every notification is dropped
 * while the view is inactive, and the reward response case does nothing.
 */
#region using

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

#endregion

public class LevelUpMediator : Mediator, IMediator
{

	public new const string NAME = "LevelUpMediator";

	private int m_level;

	public LevelUpMediator (LevelUpView mainView) : base (NAME, mainView)
	{
	}

	private LevelUpView View {
		get { return (LevelUpView)ViewComponent; }
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
	}

	public override IList<string> ListNotificationInterests ()
	{
		IList<string> list = new List<string> ();
		list.Add ("VIEW_LEVEL_UP_INIT");
		list.Add ("VIEW_LEVEL_UP_GET_REWARD");
		list.Add ("VIEW_LEVEL_UP_GET_REWARD_RES");
		return list;
	}

	public override void HandleNotification (INotification noti)
	{
		// Notifications that arrive while the view is inactive are lost, including
		// VIEW_LEVEL_UP_INIT, so the level must be sent after the view becomes active.
		if(!View.isActive())
		{
			return;
		}
		switch (noti.Name) {

		case "VIEW_LEVEL_UP_INIT":
			SetInitData ((int)noti.Body);
			break;

		case "VIEW_LEVEL_UP_GET_REWARD":
			SendLevelReward ();
			break;

		case "VIEW_LEVEL_UP_GET_REWARD_RES":
			break;
		}
	}

	private void SetInitData (int level)
	{
		m_level = level;
		View.SetLevel (level);

		ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		LevelCfgVo levelCfgVo = servCfgProxy.Cfg.User.GetLevelVo(level);
		// With no config for this level, the level is shown but the coin, gem and next-reward
		// labels keep their previous values.
		if (levelCfgVo == null) {
			return;
		}

		int coin = 0;
		int gem = 0;
		List<RewardCfgVo> rewardCfgList = levelCfgVo.reward;
		if (rewardCfgList != null && rewardCfgList.Count > 0) {

			List<RewardVo> rewardVoList = ObjectUtil.RewardCfgVo2RewardVo (rewardCfgList);
			// Each match replaces the value instead of adding to it. With two coin entries of 100
			// and 50, the label shows 50.
			foreach (var r in rewardVoList) {
				if (ItemUtil.IsCoin (r.type, r.typeId)) {
					coin = r.quantity;
				} else if (ItemUtil.IsGem (r.type, r.typeId)) {
					gem = r.quantity;
				}
			}
		}

		View.SetCoin (coin);
		View.SetGem (gem);

		int nextRewardLevel = FindNextRewardLevel(level);
		View.SetNextRewardLevel(nextRewardLevel);
	}

	/// <summary>
	/// Walks upward one level at a time, recursing past levels that have no rewards. From level 5,
	/// if level 6 has no reward and level 7 has one, it returns 7. It returns -1 when the config
	/// runs out before any level with a reward.
	/// </summary>
	private int FindNextRewardLevel(int level) {
		ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		LevelCfgVo levelCfgVo = servCfgProxy.Cfg.User.GetLevelVo(level + 1);
		if (levelCfgVo == null) {
			return -1;
		}

		if (levelCfgVo.reward == null || levelCfgVo.reward.Count == 0) {
			return FindNextRewardLevel(level + 1);
		}

		return level + 1;
	}

	private void SendLevelReward ()
	{
		UserProxy userProxy = AppFacade.Instance.RetrieveProxy (UserProxy.NAME) as UserProxy;
		userProxy.SendLevelReward (m_level);
	}


}
