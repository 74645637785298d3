/*
 * Bankruptcy popup offering two ways out: the mission button hides it and opens TaskView, and the
 * buy button hides it and opens StoreView on its item tab. Awake passes the view to
 * command_bankruptcy so that BankruptcyMediator is registered before Active sends
 * view_bankruptcy_init.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BankruptcyView : UIView
{
    public BankruptcyView() : base(UIType.Top, UIMode.DoNothing, UICollider.Normal)
	{
		//通过prefab初始化
		UIName = "UI_Bankrupt";
		UIPath = PathUtil.GetUIPath(UIName);

		AppFacade.Instance.RegisterCommand("command_bankruptcy", typeof(BankruptcyCommand));
		AppFacade.Instance.RegisterCommand("command_close_bankruptcy", typeof(BankruptcyCloseCommand));

		
	}

	public override void Awake(GameObject go)
	{
		base.Awake(go);

		//controler > model
		AppFacade.Instance.SendNotification("command_bankruptcy", this);

		//btn handler
		TButton btnMission = GoHelper.Get<TButton>(transform, "btn_mission");
		btnMission.onClick.RemoveAllListeners();
		btnMission.onClick.AddListener(delegate ()
		{
			// Hide only starts the fade, so TaskView is shown right away, while this popup's
			// base.Hide and the queue notification wait for the fade to finish.
			Hide();

            SingletonMonoBehaviour<UIMgr>.Instance.Show<TaskView>();
        });

		TButton btnBuy = GoHelper.Get<TButton>(transform, "btn_buy");
		btnBuy.onClick.RemoveAllListeners();
		btnBuy.onClick.AddListener(delegate ()
		{
			Hide();

			SingletonMonoBehaviour<UIMgr>.Instance.Show<StoreView>(enStoreTab.Item);
		});
	}

	public override void Active()
	{
		base.Active();
		
		AppFacade.Instance.SendNotification("view_bankruptcy_init");
		PopupHelper.Popup(this, transform.Find("pan_content"), true);
	}

	public override void Refresh()
	{
		base.Refresh();
		
	}
	
	public override void Hide()
	{
		PopupHelper.Fade(this, transform.Find("pan_content"),
			delegate ()
			{
				//处于各view队列中，通知 有队列中的下一个view弹出
				AppFacade.Instance.SendNotification("VIEW_HALL_CHECK_VIEW_QUEUE");

				base.Hide();
			});
	}
	
	#region Internal

	#endregion
}
