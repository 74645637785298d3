/*
 * Mediator for OpenBoxView, registered under the name OpenBoxMediator. It subscribes to
 * ui_open_box_init, ui_close_box_result and ui_bag_view_result, drops every notification while the
 * view is not active, and dispatches the rest by name, casting the body to the KeyValuePair type
 * each handler takes. ChangeBox passes a box type id on to the view.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpenBoxMediator : Mediator
{
	public const string NAME = "OpenBoxMediator";

	public OpenBoxMediator (OpenBoxView view) : base (NAME, view)
	{
		Debug.Log ("------ OpenBoxMediator");
	}

	private OpenBoxView View
	{
		get { return (OpenBoxView) ViewComponent; }
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
		Debug.Log ("------ OnRegister");
	}

	public override IList<string> ListNotificationInterests ()
	{
		Debug.Log ("------ ListNotificationInterests");
		IList<string> notificationInterests = new List<string> ();
		notificationInterests.Add ("ui_open_box_init");
		notificationInterests.Add ("ui_close_box_result");
		notificationInterests.Add ("ui_bag_view_result");
		return notificationInterests;
	}

	public override void HandleNotification (INotification noti)
	{
		// Notifications arriving while the view is inactive are discarded, not queued.
		if (!View.isActive ()) {
			return;
		}
		Debug.Log ("------ BagMediator::HandleNotification");
		switch (noti.Name) {
			case "ui_open_box_init":
			// The cast throws if the body is not a KeyValuePair<string, int>.
			ShowOpenBoxUI ((KeyValuePair<string, int>) noti.Body);
				break;
			case "ui_close_box_result":
				CheckBox ();
				break;
			case "ui_bag_view_result":
				ShowResultItem ((KeyValuePair<string, List<RewardVo>>) noti.Body);

				break;

			default:
				break;
		}
	}

	public void ShowOpenBoxUI (KeyValuePair<string, int> vo)
	{
	}

	public void CheckBox ()
	{

	}

	private void ShowResultItem (KeyValuePair<string, List<RewardVo>> content)
	{
		string id = content.Key;
		List<RewardVo> showList = content.Value;
	}

	public void ChangeBox (string typeId)
	{
		View.ChangeBox (typeId);
	}
}
