/*
 * Keeps the signed-in player's state for the hall client and wraps the user-related server
 * requests. Most Send methods post a request through NetHelper. Their response callbacks patch
 * UserInfo and broadcast facade notifications so views redraw. Several of them chain into
 * SendMeImportantInfo, which feeds refreshed currency, level, titles and bag into
 * SetUserImportantInfo. CheckBankrupt runs whenever coins change there and picks between an aid
 * popup, a coin offer or a bankruptcy popup. Push handlers for kicks, announcements, friend
 * presence and trophies are hooked up in the constructor, and most members read UserInfo without a
 * null check.
 */
using System.Collections.Generic;
using System.Linq;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using Hall;

public class UserProxy : Proxy, IProxy
{
	public static string NAME = "UserProxy";

	/// <summary>
	/// 最后一次去的房间还得展示
	/// </summary>
	public enZoneId LastPlayZone;

	/// <summary>
	/// Set once the bankruptcy popup has been queued; nothing here clears it, so that popup is
	/// queued at most once per proxy instance.
	/// </summary>
	private bool m_shownBankrupcyView = false;

	/// <summary>
	/// Cached result of InitUnGetTitle, holding configured titles the player does not own; it stays
	/// empty until that method runs.
	/// </summary>
	private List<TitleCfgVo> m_unGetTitle = new List<TitleCfgVo>();

	public int BatteryLevel { get; set; }

	public SdkNetworkSignalInfo NetworkSignal { get; set; }

	public SdkLoginInfo SdkInfo { get; set; }

	public string Token{ get; set; }

	public UserResResult UserInfo{ get; set; }

	/// <summary>
	/// Battery and network values start at fixed defaults until their setters overwrite them; push
	/// handlers are registered here at construction, not in OnRegister.
	/// </summary>
	public UserProxy() : base(NAME)
	{
		SdkInfo = new SdkLoginInfo();
		SdkInfo.touchUser = new TouchUser();

		BatteryLevel = 50;
		NetworkSignal = new SdkNetworkSignalInfo();
		NetworkSignal.type = "WIFI";
		NetworkSignal.level = 80;

		RegisterMessage();
	}

	~UserProxy()
	{
		RemoveMessage();
	}

	public override void OnRegister()
	{
		base.OnRegister();
	}

	public override void OnRemove()
	{
		base.OnRemove();
	}


	/// <summary>
	/// Applies a server snapshot. Currency and exp/level are only written, and their notifications
	/// only sent, when they differ. For example, coin going from 500 to 80 with gem unchanged still
	/// stores both, runs CheckBankrupt and posts VIEW_CURRENCY_UPDATE with the given delay. When
	/// UserInfo is null, all user fields are skipped, but the bag and the trailing notifications
	/// are still applied.
	/// </summary>
	public void SetUserImportantInfo(UserImportantInfoVo vo, float delay)
	{
		if (vo == null)
		{
			return;
		}

		UserResResult userInfo = UserInfo;
		if (userInfo != null)
		{
			if(userInfo.coin != vo.coin || userInfo.gem != vo.gem)
			{
				int coin = userInfo.coin;
				int gem = userInfo.gem;

				userInfo.coin = vo.coin;
				userInfo.gem = vo.gem;
				// Runs after the new coin value is stored, because CheckBankrupt reads
				// UserInfo.coin.
				CheckBankrupt();	// 检查破产

				AppFacade.Instance.SendNotification(NotiConst.VIEW_CURRENCY_UPDATE, delay);

			}

			// Sent for every snapshot that has a user, even when nothing changed.
			AppFacade.Instance.SendNotification(NotiConst.VIEW_RACE_UPDATE);
			userInfo.availableTitle = vo.availableTitle;
			userInfo.skillPoint = vo.skillPoint;
			if (userInfo.exp != vo.exp || userInfo.level != vo.level)
			{
				userInfo.exp = vo.exp;
				userInfo.level = vo.level;

				AppFacade.Instance.SendNotification(NotiConst.VIEW_HALL_UPDATE_INFO);

				// A level or exp change also refreshes the store; VIEW_HALL_UPDATE_INFO goes out
				// again below, so in that case it is sent twice.
				StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
				storeProxy.SendStoreInfo(true);					// 成功升级了 那么改变下商店的优惠折扣
			}
		}
		// Bag items are replaced from the snapshot whether or not UserInfo exists.
		ItemProxy itemProxy = AppFacade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy;

		itemProxy.SetBagItems(vo.items);

		AppFacade.Instance.SendNotification(NotiConst.VIEW_HALL_UPDATE_INFO);
		AppFacade.Instance.SendNotification(NotiConst.BAG_VIEW_CURRENCY);
	}

	public List<TitleCfgVo> GetUnTitle()
	{
		return m_unGetTitle;
	}

	/// <summary>
	/// Collects configured titles whose id matches no entry in UserInfo.availableTitle, comparing
	/// each config entry against every owned title. Example: config ids 1, 2 and 3 with owned title
	/// 2 leave m_unGetTitle holding the entries for 1 and 3. UserInfo and the server config must
	/// already be loaded.
	/// </summary>
	public void InitUnGetTitle()
	{
		var notGotTitle = new List<TitleCfgVo>();

		ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		foreach (var cfgInfo in servProxy.Cfg.User.title_list)
		{
			bool isGot = false;
			foreach (var myInfo in UserInfo.availableTitle)
			{
				if (myInfo.title == cfgInfo.Value.id)
				{
					isGot = true;
					break;
				}
			}

			if(!isGot)
			{
				notGotTitle.Add(cfgInfo.Value);
			}
		}

		// Distinct drops repeated config objects before the cache is replaced wholesale.
		m_unGetTitle = notGotTitle.Distinct().ToList();
	}

	// 检查玩家是否快破产
	public void CheckBankrupt()
	{

		// Acts only below the configured minimum coins. While today's aid count is under
		// GetMaxBankruptcyAidCount, the aid popup is queued. Once aids are used up, the first
		// buyable coin product is offered instead. Only when no such product exists is the
		// bankruptcy popup queued.
		ServCfgProxy proxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		if(UserInfo.coin < proxy.Cfg.User.Bankruptcy.min_coin)
		{
			if(UserInfo.todayBankruptcyAidCount >= GetMaxBankruptcyAidCount())
			{
				ProductCfgVo product = GetCanBuyProductId();
				if (product == null)
				{
					if (!m_shownBankrupcyView)
					{
						PopWindowMgr.Instance.OnPustViewQueue<BankruptcyView>(null);
						m_shownBankrupcyView = true;
					}
				}
				else
				{
					UIMgr.Instance.Show<CoinGuideView>(product, false);
				}
			}
			else
			{
				// Aids left after the one being offered now. Example: free_aid_count 3, plus 2 for
				// VIP, plus a talent bonus of 1, gives a max of 6; with 2 already taken today,
				// freeCount is 6 - 2 - 1 = 3.
				int freeCount = GetMaxBankruptcyAidCount() - UserInfo.todayBankruptcyAidCount - 1;
				int minCoin = proxy.Cfg.User.Bankruptcy.min_coin;

				// The popup gets the coin threshold as Key and the remaining aid count as Value.
				KeyValuePair<int, int> param = new KeyValuePair<int, int>(minCoin, freeCount);

				PopWindowMgr.Instance.OnPustViewQueue<BankruptcyAidView>(param);
			}
		}
	}

	/// <summary>
	/// Returns the first coin product, in the store's Coin enumeration order, that is still
	/// purchasable. That means it was bought fewer times than its quantity, or has quantity -1,
	/// which bypasses the cap, and its price string is not the literal "error". Returns null when
	/// no product qualifies.
	/// </summary>
	private ProductCfgVo GetCanBuyProductId()
	{
		StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;

		ServCfgProxy proxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		foreach(var coin in storeProxy.Coin)
		{
			var vo = coin.Key;
			int buyTimes = storeProxy.GetCoinBuyTimes(vo.id);
			if(buyTimes < vo.quantity || vo.quantity == -1)
			{
				if(vo.price != "error")
				{
					return vo;
				}
			}
		}

		return null;
	}


	#region 协议

	public void SendBankruptcy()
	{
		// The local aid counter is bumped before the refresh, so any CheckBankrupt triggered by it
		// counts this aid; VIEW_BANKRUPTCY_AID_RES is sent only after the refreshed info is
		// applied.
		NetHelper.Instance.Send<BankruptcyRes>(RequestEvent.userBankruptcyAid, null, res =>
		{
			UserInfo.todayBankruptcyAidCount++;
			SendMeImportantInfo(() =>
			{
				AppFacade.Instance.SendNotification(NotiConst.VIEW_BANKRUPTCY_AID_RES);
			});
			UIMgr.Instance.Close<GuildBuildInfoView>();
		});
	}

	public void SendUserDetailProfileReq(int uid)
	{
		UserProfileReq reqModel = new UserProfileReq();
		reqModel.uid = uid;

		NetHelper.Instance.Send<UserProfileRes>(RequestEvent.userFullProfile, reqModel, res =>
		{
			AppFacade.Instance.SendNotification(NotiConst.VIEW_USER_DETAIL_PROFILE_UPDATE, res.result);
		});
	}

	/// <summary>
	/// The daily aid limit is the configured free_aid_count, plus 2 for VIP players, plus the
	/// talent's bankruptAid bonus; RoleProxy must be registered.
	/// </summary>
	public int GetMaxBankruptcyAidCount()
	{
		ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;

		TalentEffect effect = roleProxy.GetTalentEffect(); 	// 获取天赋的效果
		int count = servProxy.Cfg.User.Bankruptcy.free_aid_count;
		if (UserInfo.vip)
		{
			count += 2;
		}
		count += effect.bankruptAid;
		return count;
	}

	public void SendUserGet(System.Action callback = null)
	{
		NetHelper.Instance.Send<UserRes>(RequestEvent.userGet, null, res =>
		{
			// Both comparisons read the old values, so they must run before UserInfo is replaced;
			// VIP views are notified only when vip or vipPurchaseGem changed.
			bool isChanged = (UserInfo.vip != res.result.vip);
			bool needUpdate = (UserInfo.vipPurchaseGem != res.result.vipPurchaseGem);

			// The whole object is swapped, so any reference kept elsewhere to the previous
			// UserInfo still points at the old data.
			UserInfo = res.result;

			AppFacade.Instance.SendNotification(NotiConst.VIEW_HALL_UPDATE_INFO);
			AppFacade.Instance.SendNotification(NotiConst.VIEW_CURRENCY_UPDATE, 0f);
			if (isChanged || needUpdate)
			{
				AppFacade.Instance.SendNotification(NotiConst.VIEW_VIP_UPDATE);
			}

			if (callback != null)
			{
				callback();
			}
		});
	}

	// 领取等级奖励
	public void SendLevelReward(int level)
	{
		UserLevelRewardReq reqModel = new UserLevelRewardReq();
		reqModel.level = level;

		NetHelper.Instance.Send<UserLevelRewardRes>(RequestEvent.levelRewardReward, reqModel, res =>
		{
			Debug.LogFormat("收到等級獎勵 : {0}", level);
			// The reward payload is not read; the refresh pulls updated currency and level before
			// VIEW_LEVEL_UP_GET_REWARD_RES is sent.
			SendMeImportantInfo(() =>
			{
				AppFacade.Instance.SendNotification(NotiConst.VIEW_LEVEL_UP_GET_REWARD_RES);
			});
		});
	}
	public void SendUserUpdateAutoNextGame(bool autoNextGame)
	{
		UserUpdateAutoNextGameReq reqModel = new UserUpdateAutoNextGameReq();
		reqModel.autoNextGame = autoNextGame;

		NetHelper.Instance.Send<UserUpdateAutoNextGameRes>(RequestEvent.userUpdateAutoNextGame, reqModel, res =>
		{
			// The local flag changes only when the server reports success.
			if (res.result)
			{
				UserInfo.autoNextGame = autoNextGame;
				AppFacade.Instance.SendNotification(Game.NotiConst.VIEW_B2_TABLE_AUTO_NEXT_GAME);
			}
		});
	}

	public void SendUserNameRandom()
	{
		NetHelper.Instance.Send<UserRandomNameRes>(RequestEvent.userNameRandom, null, res =>
		{
			AppFacade.Instance.SendNotification(NotiConst.VIEW_USER_INFO_RANDOM_NAME_RES, res.result);
		});
	}

	public void SendUserInitialize(int role,string name)
	{
		UserInitializeReq reqModel = new UserInitializeReq();
		reqModel.role = role;
		reqModel.name = name;

		NetHelper.Instance.Send<UserInitializeRes>(RequestEvent.userInitialize, reqModel, res =>
		{
			Debug.Log("----- UserInitialize res id : " + role);

			// On success the chosen role and name are copied into UserInfo and the player is
			// marked initialized; a false result changes nothing and sends no notifications.
			if (res.result)
			{
				UserInfo.role = role;
				UserInfo.name = name;
				UserInfo.initialized = true;

				AppFacade.Instance.SendNotification(NotiConst.VIEW_HALL_UPDATE_INFO);
				AppFacade.Instance.SendNotification(NotiConst.VIEW_USER_INFO_UPDATE_AVATAR, role);
				AppFacade.Instance.SendNotification(NotiConst.VIEW_USER_INFO_INIT_INFO_RES);
			}
		});
	}

	// NO USED
	public void SendUserUpdateAvatar(AvatarCfgVo vo)
	{
		Debug.Log("此协议暂时屏蔽");
	}

	public void SendUserUpdateTitle(int title)
	{
		Debug.Log("----- SendUserUpdateTitle id : " + title);

		UserUpdateTitleReq reqModel = new UserUpdateTitleReq();
		reqModel.title = title;

		NetHelper.Instance.Send<UserUpdateTitleRes>(RequestEvent.userUpdateTitle, reqModel, res =>
		{
			Debug.Log("----- SendUserUpdateTitle Res id : " + title);
			// Writes the new title into the UserInfo of the UserProxy registered under NAME, then
			// notifies the title and hall views.
			UserProxy userProxy = AppFacade.Instance.RetrieveProxy(NAME) as UserProxy;
			UserResResult userInfo = userProxy.UserInfo;
			userInfo.title = title;

			AppFacade.Instance.SendNotification(NotiConst.VIEW_USER_INFO_UPDATE_TITLE, title);
			AppFacade.Instance.SendNotification(NotiConst.VIEW_HALL_UPDATE_INFO);

		});
	}

	public void SendUserEnterInviteCode()
	{
		UserEnterInviteCodeReq reqModel = new UserEnterInviteCodeReq();
		reqModel.code = 10;

		NetHelper.Instance.Send<UserEnterInviteCodeRes>(RequestEvent.userEnterInviteCode, reqModel, res =>
		{
		});
	}

	/// <summary>
	/// The callback runs after SetUserImportantInfo has applied the snapshot, so it sees the
	/// updated values; this overload passes -1 as the currency notification delay, while the
	/// parameterless one passes 0.
	/// </summary>
	public void SendMeImportantInfo(System.Action callback)
	{
		NetHelper.Instance.Send<UserImportantInfoRes>(RequestEvent.userImportantInfo, null, res =>
		{
			SetUserImportantInfo(res.result, -1);
			if (callback != null)
			{
				callback();
			}
		});
	}

	public void SendMeImportantInfo()
	{
		NetHelper.Instance.Send<UserImportantInfoRes>(RequestEvent.userImportantInfo, null, res =>
		{
			SetUserImportantInfo(res.result, 0);
		});
	}

	public void SendUserProfile(int uid)
	{
		UserProfileReq reqModel = new UserProfileReq();
		reqModel.uid = uid;

		NetHelper.Instance.Send<UserProfileRes>(RequestEvent.userProfile, reqModel, res =>
		{
			UserProxy userProxy = AppFacade.Instance.RetrieveProxy(NAME) as UserProxy;
			// The player's own profile opens MePlayerInfoView with the full result; anyone else
			// opens OtherPlayerInfoView with only the uid.
			if (userProxy.UserInfo.uid == res.result.uid)
			{
				UIMgr.Instance.Show<MePlayerInfoView>(res.result, false);
			}
			else
			{
				UIMgr.Instance.Show<OtherPlayerInfoView>(res.result.uid, false);
			}
		});
	}

	public void SendVipGiftReward(int level)
	{
		VipGiftRewardReq reqModel = new VipGiftRewardReq();
		reqModel.level = level;

		NetHelper.Instance.Send<VipGiftRewardRes>(RequestEvent.userVipGiftCollect, reqModel, res =>
		{
			// Records the claimed level locally and shows the rewards as a localized green tip.
			UserInfo.vipGift = level;

			string rewardTxt = ItemUtil.GetRewardTips(res.result.reward);
			string tips = string.Format(I18nCfg.GetI18nWithLang("txt_reward_obtain_tips"), rewardTxt);
			TipsNoticeView.Instance.ShowTipsGreen(tips);
		});
	}

	/// <summary>
	/// 日志打点
	/// </summary>
	/// <param name="type"></param>
	public void SendEventLog(enScoreViewType type)
	{
		UserEventLogReq reqModel = new UserEventLogReq();
		// Score maps to "rate"; every other view type is logged as "share".
		reqModel.name = (type == enScoreViewType.Score) ? "rate" : "share";

		NetHelper.Instance.Send<UserEventLogRes>(RequestEvent.userEventLog, reqModel, res =>
		{
			// The matching log field gets the current server time; only a share notifies views,
			// and both cases refresh the important info afterwards.
			if (type == enScoreViewType.Score)
			{
				UserInfo.log.rate = TJTimeMgr.Instance.GetServerTime();
			}
			else
			{
                UserInfo.log.share = TJTimeMgr.Instance.GetServerTime();
				AppFacade.Instance.SendNotification(NotiConst.VIEW_SHARE_SUCCESS);
			}
			SendMeImportantInfo();

		});
	}

	// 双倍经验卡的有效期
	public bool InDoubleExpCard()
	{
		// Active through the expiry second inclusive: with now 1000 and doubleExp 1000 this
		// returns true, and at 1001 it returns false.
		int now = TJTimeMgr.Instance.GetServerTime();
		int expireDate = UserInfo.buff.doubleExp;
		if (now > expireDate)
		{
			return false;
		}
		return true;
	}

	// 月卡的有效期
	public bool IsInMonthCard()
	{
		// Uses the same inclusive comparison, against monthCardEndDateline.
		int now = TJTimeMgr.Instance.GetServerTime();
		int expireDate = UserInfo.monthCardEndDateline;
		if (now > expireDate)
		{
			return false;
		}
		return true;
	}

	// 是否已经领取了月卡礼包
	public bool IsRewardedMonthCardToday()
	{
		int now = TJTimeMgr.Instance.GetServerTime();
		int rewardDate = UserInfo.monthCardCollectDateline;

		// Counts as collected if the collect deadline is still ahead, or if
		// TimeHelper.GetCalendarDay reports 0 between now and that deadline; otherwise returns
		// false.
		if (now <= rewardDate)
		{
			return true;
		}
		else
		{
			// 如果是今天领取的话那么也不可以领取
			if (TimeHelper.GetCalendarDay(now, rewardDate) == 0)
			{
				return true;
			}
		}
		return false;
	}

	// 设置高级AI自动模式
	public void SendUpdateHighLevelAIAuto(bool use)
	{
		UpdateHighLevelAIAutoReq reqModel = new UpdateHighLevelAIAutoReq();
		// The server takes the flag as 1 or 0.
		reqModel.use = use? 1: 0;

		NetHelper.Instance.Send<UpdateHighLevelAIAutoRes>(RequestEvent.userUpdateUseHighLevelAiAuto, reqModel, res =>
		{
			string tips = use ? "已激活高階代打" : "已取消高階代打";
			TipsNoticeView.Instance.ShowTipsGreen(tips);

			AppFacade.Instance.SendNotification(NotiConst.VIEW_USER_INFO_SET_DATA);
		});
	}

	// 更改语言
	public void SendUpdateLocaleReq(string str)
	{
		UpdateLocaleReq req = new UpdateLocaleReq();
		req.locale = str;

		NetHelper.Instance.Send<UpdateLocaleRes>(RequestEvent.updateLocale, req, res =>
		{
		});
	}
	#endregion

	private void OnRecvUserKicked(NetMsg msg)
	{
		// The connection is dropped before the red tip is shown.
		NetHelper.Instance.Disconnect();
		TipsNoticeView.Instance.ShowTipsRed("你的賬號在別的設備登錄了。");
	}

	/// <summary>
	/// Overwrites the coin count without sending notifications or running CheckBankrupt.
	/// </summary>
	public void UpdateUserCoin(int newCoinValue)
	{
		UserInfo.coin = newCoinValue;
	}

	private void OnAnnouncement(NetMsg msg)
	{
		// Only the zh_TW text is used; it is wrapped in a red rich-text color tag and sent to both
		// hall and table views.
		AnnouncementRes res = JsonUtil.DeserializeJsonToObject<AnnouncementRes>(msg.res.payload);

		string txt = string.Format("<color=#F30000FF>{0}</color>", res.message.zh_TW);

		Debug.Log("--------" + msg);

		AppFacade.Instance.SendNotification(NotiConst.VIEW_HALL_MAINTENANCE_MSG, txt);
		AppFacade.Instance.SendNotification(Game.NotiConst.VIEW_B2_TABLE_MAINTENANCE_MSG, txt);
	}

	private void OnUserOnLineNotice(NetMsg msg)
	{
		// The presence change is applied to the friend list and to chat strangers before the chat
		// view is told the uid.
		UserOnLineNotice res = JsonUtil.DeserializeJsonToObject<UserOnLineNotice>(msg.res.payload);
		FriendProxy proxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
		proxy.ChangeFriendOnLineState(res.profile.uid, true);
		ChatFile.ChangeStrangeOnLineState(res.profile.uid, true);
		AppFacade.Instance.SendNotification(NotiConst.VIEW_CHAT_CHANGE_FRIEND_STATE, res.profile.uid);
	}

	private void OnUserOffLineNotice(NetMsg msg)
	{
		UserOffLineNotice res = JsonUtil.DeserializeJsonToObject<UserOffLineNotice>(msg.res.payload);
		FriendProxy proxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
		proxy.ChangeFriendOnLineState(res.profile.uid, false);
		ChatFile.ChangeStrangeOnLineState(res.profile.uid, false);
		AppFacade.Instance.SendNotification(NotiConst.VIEW_CHAT_CHANGE_FRIEND_STATE, res.profile.uid);
	}

	private void OnUserTrophyNotice(NetMsg msg)
	{
		TrophyNotice res = JsonUtil.DeserializeJsonToObject<TrophyNotice>(msg.res.payload);
		// Replaces the trophy count and redraws the hall.
		UserInfo.trophy = res.trophy;

		AppFacade.Instance.SendNotification(NotiConst.VIEW_HALL_UPDATE_INFO);
	}

	#region 消息
	// 注册某些监听
	private void RegisterMessage()
	{
		// Server push handlers; two of them are keyed by string literals rather than RequestEvent
		// members.
		NetHelper.Instance.Register(RequestEvent.userKicked_s, OnRecvUserKicked);
		NetHelper.Instance.Register(RequestEvent.announcement_s, OnAnnouncement);
		NetHelper.Instance.Register("UserOnline_s", OnUserOnLineNotice);
		NetHelper.Instance.Register("UserOffline_s", OnUserOffLineNotice);
		NetHelper.Instance.Register(RequestEvent.trophy_s, OnUserTrophyNotice);
	}

	private void RemoveMessage()
	{
	}
	#endregion


}
