/*
 * Routes top-bar notices to UITopView while the bar is active: init, currency refreshes, and
 * battery and network changes. Currency updates either set the counters directly or let them
 * scroll, depending on the hall's entrance type. InitView only re-broadcasts the battery and
 * signal notices, which this mediator then handles itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITopMediator : Mediator, IMediator
{
    public new const string NAME = "UITopMediator";

    public UITopMediator(UITopView mainView) : base((string)UITopMediator.NAME, (object)mainView)
	{
	}

    private UITopView View
    {
        get
        {
            return (UITopView)base.ViewComponent;
        }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
	    list.Add((string)"VIEW_UI_TOP_INIT_VIEW");
        list.Add((string)"VIEW_INIT_COIN_GEN");
        list.Add((string)"VIEW_UPDATE_COIN_GEN");
        list.Add((string)"VIEW_SDK_CHANGE_LEVEL");
        list.Add((string)"VIEW_SDK_NET_SIGNAL_CHANGE");
		return list;
    }

    public override void HandleNotification(INotification noti)
    {
        // Notices for an inactive bar are dropped; Active calls SetTopCurrency directly so the
        // counts are right when the bar is shown.
        if (!this.View.isActive())
            return;
        string index = noti.Name;
        if (index != null)
        {
            switch (index)
            {
                case "VIEW_UI_TOP_INIT_VIEW":
                    InitView();
                    break;
                case "VIEW_INIT_COIN_GEN":
                    View.SetTopCurrency(false);
                    break;
                // On the hall's main entrance, from login, the counts jump straight to the new
                // totals. Elsewhere, or with no hall mediator, they scroll and may play the gain clip.
                case "VIEW_UPDATE_COIN_GEN":
                    HallMediator _mediator = (HallMediator)AppFacade.Instance.RetrieveMediator(HallMediator.NAME);
                    if (_mediator != null && _mediator.View.entranceType == GameConst.EntranceType.type_fromLogin)
                    {
                        View.SetTopCurrency(false);
                        return;
                    }

                    View.SetTopCurrency(true);
                    break;
                case "VIEW_SDK_CHANGE_LEVEL":
                    View.OnBatteryLevelChange();
                    break;
                case "VIEW_SDK_NET_SIGNAL_CHANGE":
                    View.OnNetworkSignalChange();
                    break;
            }

        }
    }

    /// <summary>
    /// Lets other code query and close the bar through the mediator.
    /// </summary>
    public bool IsActive()
    {
        return View.isActive();
    }
    public void Hide()
    {
        View.Hide();
    }

#region  UI 逻辑

    private void InitView()
    {
        // Both notices come straight back to HandleNotification, which refreshes battery and
        // signal on the view.
        AppFacade.Instance.SendNotification("VIEW_SDK_CHANGE_LEVEL");
        AppFacade.Instance.SendNotification("VIEW_SDK_NET_SIGNAL_CHANGE");
    }

#endregion
}
