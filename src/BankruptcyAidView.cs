/*
 * Bankruptcy-aid popup. Its constructor registers the commands that create and remove
 * BankruptcyAidMediator, and Awake passes itself to the create command, so the mediator exists
 * before Active sends the init notification. Data must be a KeyValuePair<int,int> holding the aid
 * coin amount and the remaining claim count. Pressing the confirm button sends the claim request,
 * plays the coin effect and hides the popup after a one-second delay.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BankruptcyAidView : UIView
{
	private TextMeshProUGUI m_coinDesc;
	private TextMeshProUGUI m_leftAidCntDesc;
	private TextMeshProUGUI m_iconNum;
	private Button m_coinTips;


	private Transform localLayer;

    public BankruptcyAidView() : base(UIType.Top, UIMode.DoNothing, UICollider.Normal)
	{
		//通过prefab初始化
		UIName = "UI_BankruptAid";
		UIPath = PathUtil.GetUIPath(UIName);

		AppFacade.Instance.RegisterCommand("COMMAND_BANKRUPTCY_AID", typeof(BankruptcyAidCommand));
		AppFacade.Instance.RegisterCommand("COMMAND_CLOSE_BANKRUPTCY_AID", typeof(BankruptcyAidCloseCommand));

		
	}

	public override void Awake(GameObject go)
	{
		base.Awake(go);

        AppFacade.Instance.SendNotification("COMMAND_BANKRUPTCY_AID", this);

		localLayer = GoHelper.Get<Transform>(transform, "node_layer");

		m_coinDesc = GoHelper.Get<TextMeshProUGUI>(transform, "txt_desc_num");
		m_leftAidCntDesc = GoHelper.Get<TextMeshProUGUI>(transform, "txt_desc_num2");
		m_iconNum = GoHelper.Get<TextMeshProUGUI>(transform, "txt_coin_num");

		Transform t = GoHelper.Get<Transform>(transform, "img_bg_coin");
		m_coinTips = t.GetComponent<Button>();
		// The coin background may lack a Button in the prefab, so one is added to make it
		// tappable.
		if (m_coinTips == null)
		{
			m_coinTips = t.gameObject.AddComponent<Button>();
		}

		//btn handler
		Button btnSure = GoHelper.Get<Button>(transform, "btn_sure");
		// Clearing first keeps a single handler if this wiring runs again.
		btnSure.onClick.RemoveAllListeners();
		btnSure.onClick.AddListener(delegate ()
		{
			AppFacade.Instance.SendNotification("VIEW_BANKRUPTCY_AID_REQ");

			Colse();
		});

	}

	public override void Active()
	{
		base.Active();
		
		// Sent after base.Active(), because the mediator ignores any notification while
		// View.isActive() is false.
		AppFacade.Instance.SendNotification("VIEW_BANKRUPTCY_AID_INIT");
		
		PopupHelper.Popup(this, transform.Find("pan_content"), true);
	}

	public override void Refresh()
	{
		base.Refresh();
		
	}
	
	public override void Hide()
	{
		// base.Hide and the queue notification run only in the fade's completion callback, so the
		// next queued view pops up after this one has faded.
		PopupHelper.Fade(this, transform.Find("pan_content"),
			delegate ()
			{
				//处于各view队列中，通知 有队列中的下一个view弹出
				AppFacade.Instance.SendNotification("VIEW_HALL_CHECK_VIEW_QUEUE");

				base.Hide();
			});
	}


	public void SetCoinDesc(LanguageVo content)
	{
		UIHelper.SetText(m_coinDesc, content);
	}

	public void SetLeftAidCntDesc(LanguageVo content)
	{
		UIHelper.SetText(m_leftAidCntDesc, content);
	}

	public void SetIconNum(int coin)
	{
		UIHelper.SetText(m_iconNum, coin.ToString());

		if (m_coinTips != null)
		{
			// Each call replaces the listener, and the closure captures this call's coin so the
			// detail view shows that amount.
			m_coinTips.onClick.RemoveAllListeners();
			m_coinTips.onClick.AddListener(delegate ()
			{
				RewardCfgVo reward = ItemUtil.GetCoin();
				reward.quantity = coin;
				DetailViewUtil.Open(reward, localLayer);
			});
		}
	}

	public void Colse()
	{
		DetailViewUtil.Close();
		
		EfxUtil.ShowCoin(m_iconNum.transform);
		
		AppFacade.Instance.SendNotification("VIEW_CURRENCY_ANIMATION", 1.6f);
		
		Sequence sequence = DOTween.Sequence();
		sequence.AppendInterval(1.0f);
		sequence.OnComplete(delegate()
		{ 
			Hide();
		});
	}
	
	public int AidCoin
	{
		// Unboxing throws if Data is null or of any other type.
		get { return ((KeyValuePair<int, int>)Data).Key; }
	}
	
	public int LeftAidCnt
	{
		get { return ((KeyValuePair<int, int>)Data).Value; }
	}

	#region Internal

	#endregion
}
