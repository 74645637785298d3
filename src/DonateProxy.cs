/*
 * Caches the player's coin-donation data from the server and broadcasts notifications when it
 * changes. SendInfo resets the cached total to -1 and fills it when the reply arrives. SendDonate
 * adds to that total only once it is loaded, and otherwise refetches it. SendYesterdayRank stores
 * yesterday's ranking list and the player's sum for that day.
 */
using System.Collections.Generic;
/// <summary>
///捐赠系统 捐金币
/// </summary>
public class DonateProxy : Proxy
{
	public static string NAME = "DonateProxy";
	private List<DonateRoleRankVo> m_yesterdayRank;
	private long m_yesterdayMyCoin;

	// 捐赠总金币，没有则请求
	private long m_MySumCoin = -1;

	public DonateProxy() : base(NAME)
	{
	}

	~DonateProxy()
	{
	}

	public long GetMyCoin()
	{
		return m_MySumCoin;
	}

	public int GetMyYesterdayRank()
	{
		if(m_yesterdayRank == null)
		{
			// -1 means the ranking has not been fetched yet.
			return -1;
		}
		UserProxy uProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		int myuid = uProxy.UserInfo.uid;
		for(int i = 0; i < m_yesterdayRank.Count; ++i)
		{
			if(myuid == m_yesterdayRank[i].uid)
			{
				return m_yesterdayRank[i].rank;
			}
		}
		// 0 means the player's uid is not on yesterday's list.
		return 0;
	}

	public List<DonateRoleRankVo> GetYesterdayRank()
	{
		return m_yesterdayRank;
	}

	public long GetMyYesterdaySumCoin()
	{
		return m_yesterdayMyCoin;
	}

	public void SendInfo()
	{
		m_MySumCoin = -1;
		NetHelper.Instance.Send<DonateInfoRes>("donationInfo", null,
			(DonateInfoRes res) =>
			{
				m_MySumCoin = res.result.sumCoin;
				AppFacade.Instance.SendNotification("DONATE_COIN_FRESH_MY_COIN");
				AppFacade.Instance.SendNotification("VIEW_BOON_TAB_DONATE_COIN");
			});
	}

	// 昨天的排行榜
	public void SendYesterdayRank()
	{
		NetHelper.Instance.Send<DonateRankRes>("donationGetYesterdayRank", null,
			(DonateRankRes res) =>
			{
				m_yesterdayRank = res.result.list;
				m_yesterdayMyCoin = res.result.yesterdaySumCoin;
				AppFacade.Instance.SendNotification("DONATE_COIN_RANK_VIEW_SET_DATA");
			});
	}

	public void SendDonate(int coin)
	{
		DonateReq req = new DonateReq();
		req.coin = coin;
		NetHelper.Instance.Send<DonateRes>("donationDonate", req,
			(DonateRes res) =>
			{
				long thiscoin = res.result.coin;
				// The total is still unknown, so it is fetched again rather than adding to the -1
				// marker.
				if(m_MySumCoin == -1)
				{
					SendInfo();
				}
				else
				{
					m_MySumCoin += thiscoin;
					AppFacade.Instance.SendNotification("DONATE_COIN_FRESH_MY_COIN");
				}
				// The tip shows the requested coin, not the coin amount returned by the server.
				string tip = string.Format(I18nCfg.GetI18nWithLang("txt_donate_coin_success"), coin);
				TipsNoticeView.Instance.ShowTipsGreen(tip);
				UserProxy uProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
				uProxy.SendMeImportantInfo();
				AppFacade.Instance.SendNotification("DONATE_COIN_DONATE_RES");
			});
	}
}
