/*
 * Mediates the tabbed boon view, whose tabs are sign-in, online reward, login reward, donate coin
 * and cumulative purchase reward. A tab notification sets View.Tab and fills that tab from proxies
 * and server config, and a REQ notification forwards a claim to the matching proxy. The matching
 * RES notification rebuilds the same tab, because tab and reply cases share handlers. After most
 * replies, DealWithTips refreshes four tabs' tip flags from current proxy state, and every
 * notification is ignored while the view is inactive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoonMediator : Mediator
{
	public new const string NAME = "BoonMediator";
	
	public BoonMediator(BoonView mainView)
		: base(NAME, mainView)
	{
	}

	private BoonView View
	{
		get { return (BoonView)ViewComponent; }
	}

	public override void OnRegister()
	{
		base.OnRegister();
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = new List<string>();

		list.Add("VIEW_BOON_INIT_VIEW");
		
		list.Add("VIEW_BOON_TAB_SING_IN");

		list.Add("VIEW_SEND_MONTH_SIGN_REQ");
		list.Add("VIEW_SEND_MONTH_SIGN_RES");

		list.Add("VIEW_BOON_TAB_ONLINE_REWARD");
		list.Add("VIEW_BOON_REWARD_ONLINE_REQ");
		list.Add("VIEW_BOON_REWARD_ONLINE_RES");
		
		list.Add("VIEW_BOON_TAB_LOGIN_REWARD");
		list.Add("VIEW_BOON_REWARD_LOGIN_REQ");
		list.Add("VIEW_BOON_REWARD_LOGIN_RES");
		
		list.Add("VIEW_BOON_TAB_DONATE_COIN");
		list.Add("DONATE_COIN_DONATE_RES");
		list.Add("DONATE_COIN_FRESH_MY_COIN");

		list.Add("VIEW_BOON_TAB_STAISTICS_PURCHASE_REWARD");
		list.Add("VIEW_BOON_STAISTICS_PURCHASE_REWARD_REQ");
		list.Add("VIEW_BOON_STAISTICS_PURCHASE_REWARD_RES");

		return list;
	}

	public override void HandleNotification(INotification noti)
	{
		if (!View.isActive())
		{
			return;
		}

		switch (noti.Name)
		{
			case "VIEW_BOON_INIT_VIEW":
				OnInitView();
				break;

			case "VIEW_BOON_TAB_SING_IN":
				SetSignInView();
				break;
			
			case "VIEW_SEND_MONTH_SIGN_REQ":
				SendSignIn();
				break;
			
			case "VIEW_SEND_MONTH_SIGN_RES":
				// The body must be a SignInSignInResult, since OnSignIn reads its day and reward
				// and a null body would throw there.
				OnSignIn(noti.Body as SignInSignInResult);
				DealWithTips();
				break;

			case "VIEW_BOON_TAB_ONLINE_REWARD":
			case "VIEW_BOON_REWARD_ONLINE_RES":
				SetOnlineRewardView();
				DealWithTips();
				break;

			case "VIEW_BOON_REWARD_ONLINE_REQ":
				SendRewardOnline();
				break;

			case "VIEW_BOON_REWARD_LOGIN_RES":
			case "VIEW_BOON_TAB_LOGIN_REWARD":
				SetLoginRewardView();
				DealWithTips();
				break;

			case "VIEW_BOON_REWARD_LOGIN_REQ":
				SendRewardLogin();
				break;
			
			case "DONATE_COIN_DONATE_RES":
			case "VIEW_BOON_TAB_DONATE_COIN":
				SetDonateCoinView();
				break;
			case "DONATE_COIN_FRESH_MY_COIN":
				// Refreshes only the donated coin figure, without redrawing the donate tab.
				View.SetDonateCoin();
				break;
			case "VIEW_BOON_STAISTICS_PURCHASE_REWARD_REQ":
				// The body must be a boxed int reward id, otherwise the unboxing cast throws.
				SendStatisticsPurchaseReward((int)noti.Body);
				break;
			case "VIEW_BOON_TAB_STAISTICS_PURCHASE_REWARD":
			case "VIEW_BOON_STAISTICS_PURCHASE_REWARD_RES":
				SetStatisticsPurchaseReward();
				DealWithTips();
				break;
			default:
				break;
		}
	}

	#region UI Method

	private void OnInitView()
	{
		DealWithTips();
	}

	private void DealWithTips()
	{
		BoonProxy boonProxy = AppFacade.Instance.RetrieveProxy(BoonProxy.NAME) as BoonProxy;
		View.SetOnLineTips(boonProxy.IsRewardableOnline());
		View.SetLoginTips(boonProxy.IsRewardableLogin());
		// The sign tip shows when SignInUtil.SignIn() returns false.
		View.SetSignTips(!SignInUtil.SignIn());
		View.SetPurchaseTips(boonProxy.IsPurchaseReward());
	}

	public void SetSignInView()
	{
		View.Tab = enBoonTab.SignIn;

		SignInProxy signInProxy = AppFacade.Instance.RetrieveProxy(SignInProxy.NAME) as SignInProxy;
		ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;

		View.SetSignInView(signInProxy.Info, servCfgProxy.Cfg.sign_in);
	}

	public void SetOnlineRewardView()
	{
		AppFacade.Instance.SendNotification("VIEW_INIT_COIN_GEN");
		
		View.Tab = enBoonTab.OnlineReward;

		ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		OnlineRewardServCfg onlineRewardCfg = servCfgProxy.Cfg.online_reward;
		
		BoonProxy boonProxy = AppFacade.Instance.RetrieveProxy(BoonProxy.NAME) as BoonProxy;
		int curLevel = boonProxy.GetCurOnlineRewardLevel();
		int lastTime = boonProxy.GetLastOnlineRewardTime();
		int remainTime = 0;
		int coolingDownTime = 1;
		bool receivable = false;
		List<RewardCfgVo> curRewards = null;
		List<RewardCfgVo> nextRewards = null;

		// At or past max_level nothing counts down: receivable is true, remaining time is 0,
		// cooldown is 1 and there are no current rewards. Example with max_level 5: level 5 takes
		// this branch and level 4 takes the else branch.
		if (curLevel >= onlineRewardCfg.max_level)
		{
			receivable = true;
			remainTime = 0;
			coolingDownTime = 1;
			curRewards = null;
		}
		else
		{
			OnlineRewardCfgVo curlevelData = onlineRewardCfg.GetLevelVo(curLevel);
			if (curlevelData == null)
			{
				Debug.LogFormat("Online Reward Error, invalid reward level = {0}", curLevel);
				// A missing level entry logs and returns before the view is updated, so the tab
				// keeps its previous contents.
				return;
			}

			curRewards = curlevelData.reward;
			receivable = false;
			// Remaining time is the level's wait minus the time elapsed since lastTime on the
			// server clock, floored at 0. Example: a time of 600 with 250 elapsed gives 350, and
			// with 700 elapsed gives 0.
			remainTime = Mathf.Max(0, curlevelData.time - (TJTimeMgr.Instance.GetServerTime() - lastTime));
			coolingDownTime = curlevelData.time;
		}

		// There is no next-level preview on the last level below max_level or beyond it; with
		// max_level 5, level 4 shows current rewards but no next rewards.
		if (curLevel + 1 >= onlineRewardCfg.max_level)
		{
			nextRewards = null;
		}
		else
		{
			OnlineRewardCfgVo nextLevelData = onlineRewardCfg.GetLevelVo(curLevel + 1);
			if (nextLevelData == null)
			{
				Debug.LogFormat("Online Reward Error, invalid reward level = {0}", curLevel);
				return;
			}
			
			nextRewards = nextLevelData.reward;
		}

		View.SetOnlineRewardView(remainTime, coolingDownTime, receivable, curRewards, nextRewards);
	}

	public void SetLoginRewardView()
	{
		View.Tab = enBoonTab.LoginReward;

		BoonProxy boonProxy = AppFacade.Instance.RetrieveProxy(BoonProxy.NAME) as BoonProxy;
		LoginInfoResult loginInfo = boonProxy.GetLoginRewardInfo();
		if (loginInfo != null)
		{
			// Server datelines are shifted by userTimeZoneOffset before conversion; e.g. a
			// startDateline of 1000 with an offset of 100 becomes 900, which
			// GetLocalDateTimeFromUtc then converts.
			DateTime startTime = TimeHelper.GetLocalDateTimeFromUtc(loginInfo.nextReward.startDateline - (int) loginInfo.userTimeZoneOffset);
			DateTime endTime = TimeHelper.GetLocalDateTimeFromUtc(loginInfo.nextReward.endDateline - (int) loginInfo.userTimeZoneOffset);
			bool receivable = boonProxy.IsRewardableLogin();
			View.SetLoginRewardView(receivable, startTime, endTime, loginInfo.nextReward.reward);
		}
		else
		{
			// With no login info cached yet, the tab shows a loading state instead of rewards.
			View.m_loginRewardView.ShowLoading();
		}
	}

	public void SetDonateCoinView()
	{
		View.Tab = enBoonTab.DonateCoin;

		DonateProxy donateProxy = AppFacade.Instance.RetrieveProxy(DonateProxy.NAME) as DonateProxy;
		ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;

		// Fills the donate tab from DonateProxy's own coin and yesterday's rank, plus the
		// configured rank rewards.
		View.SetDonateCoinView(donateProxy.GetMyCoin(), donateProxy.GetMyYesterdayRank(), servCfgProxy.Cfg.Donation.reward_rank);
	}

	
	private void SendRewardOnline()
	{
		BoonProxy boonProxy = AppFacade.Instance.RetrieveProxy(BoonProxy.NAME) as BoonProxy;
		boonProxy.SendOnlineReward();
	}

	private void SendRewardLogin()
	{
		BoonProxy boonProxy = AppFacade.Instance.RetrieveProxy(BoonProxy.NAME) as BoonProxy;
		boonProxy.SendLoginReward();
	}

	private void SendSignIn()
	{
		SignInProxy signInProxy = AppFacade.Instance.RetrieveProxy(SignInProxy.NAME) as SignInProxy;
		signInProxy.SendMonthSignIn();
	}

	private void OnSignIn(SignInSignInResult result)
	{
		SignInProxy signInProxy = AppFacade.Instance.RetrieveProxy(SignInProxy.NAME) as SignInProxy;
		ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;

		// Mutates the proxy's Info in place, so other readers of signInProxy.Info see the new
		// sign-in too; each reply raises signedConsecutiveDay by one, so a duplicate reply would
		// count twice.
		signInProxy.Info.signed = true;
		signInProxy.Info.signedConsecutiveDay++;
		signInProxy.Info.signedDays.Add(result.day);
		View.SetSignInView(signInProxy.Info, servCfgProxy.Cfg.sign_in);
		SingletonMonoBehaviour<UIMgr>.Instance.Show<ObtainItemView>(result.reward);
	}

	#endregion


	#region Method

    public void SetStatisticsPurchaseReward()
    {
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;

		StatisticsPurchaseRewardCfg statisticsPurchaseRewardCfg = servCfgProxy.Cfg.purchase_reward;

		BoonProxy boonProxy = AppFacade.Instance.RetrieveProxy(BoonProxy.NAME) as BoonProxy;

		List<int> statisticsPurchaseRewardInfo = boonProxy.StatisticsPurchaseRewardInfo;

		UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

		// Passes lifetime gem purchases together with the configured tiers and BoonProxy's id
		// list; all three come from cached state and no request is sent.
		int totalPurchaseGem = userProxy.UserInfo.totalPurchaseGem;

		View.SetStatisticsPurchaseRewardView(totalPurchaseGem, statisticsPurchaseRewardCfg, statisticsPurchaseRewardInfo);
	}

	public void SendStatisticsPurchaseReward(int id)
	{
		BoonProxy boonProxy = AppFacade.Instance.RetrieveProxy(BoonProxy.NAME) as BoonProxy;
		boonProxy.SendStaticsticsPurchaseRewardReward(id);
	}
	#endregion
}
