/*
 * Drives the bankruptcy-aid popup. It listens for three notifications and acts on them only while
 * its view is active. On init it fills the popup's texts from the view's data, and on a claim
 * request it forwards the claim to UserProxy. BankruptcyAidCommand creates it around the view once
 * that view's Awake runs.
 */
using System.Collections.Generic;

public class BankruptcyAidMediator : Mediator
{
	public new const string NAME = "BankruptcyAidMediator";
	
	public BankruptcyAidMediator(BankruptcyAidView mainView)
		: base(NAME, mainView)
	{
	}

	private BankruptcyAidView View
	{
		get { return (BankruptcyAidView)ViewComponent; }
	}

	public override void OnRegister()
	{
		base.OnRegister();
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = new List<string>();

		list.Add("VIEW_BANKRUPTCY_AID_INIT");
		list.Add("VIEW_BANKRUPTCY_AID_REQ");
		list.Add("VIEW_BANKRUPTCY_AID_RES");

		return list;
	}

	public override void HandleNotification(INotification noti)
	{
		// Notifications that arrive while the popup is inactive are dropped, not queued.
		if (!View.isActive())
		{
			return;
		}

		switch (noti.Name)
		{
			case "VIEW_BANKRUPTCY_AID_INIT":
				SetInitData();
				break;

			case "VIEW_BANKRUPTCY_AID_REQ":
				SendBankruptcy();
				break;

			case "VIEW_BANKRUPTCY_AID_RES":
				OnBankruptcy();
				break;

			default:
				break;
		}
	}

	#region UI Method

	private void SetInitData()
	{
		int coin = View.AidCoin;
		int leftAidCnt = View.LeftAidCnt;
		// Each text is a localized template filled with one number, e.g. an aid of 5000 coins and
		// 2 remaining claims.
		LanguageVo desc1 = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_bankrupt_aid"), coin);
		LanguageVo desc2 = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_bankrupt_aid_cnt"), leftAidCnt);

		View.SetCoinDesc(desc1);
		View.SetLeftAidCntDesc(desc2);
		View.SetIconNum(coin);
	}

	#endregion

	#region Method

	private void SendBankruptcy()
	{
		UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		userProxy.SendBankruptcy();
	}

	#endregion

	private void OnBankruptcy()
	{
	}
}
