/*
 * Runs the first-time profile setup: it answers the setup view's notifications, keeps the chosen
 * avatar type id and the current name, and submits both through UserProxy when the player
 * confirms. Opening the view builds a random name and sets the avatar to the second role's type
 * id. Gender toggles overwrite the avatar, and typed text overwrites the name. Confirming checks
 * the name with DataWrapperHelper, then requires it to be non-empty, then sends it. The init-info
 * response hides the view.
 */
#region using

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using Spine;
using Spine.Unity;

#endregion

public class InitUserInfoMediator : Mediator, IMediator
{

	public new const string NAME = "InitUserInfoMediator";

	/// <summary>
	/// Role type id sent as the avatar, taken from RoleProxy's role list; index 1 is the default
	/// and matches the view's female toggle.
	/// </summary>
	private int m_avatar;
	private string m_randName;

	public InitUserInfoMediator (InitUserInfoView view) : base (NAME, view)
	{

	}

	private InitUserInfoView View {
		get { return (InitUserInfoView)ViewComponent; }
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
	}

	public override IList<string> ListNotificationInterests ()
	{
		IList<string> list = new List<string> ();
		list.Add ("VIEW_USER_INFO_INIT_VIEW");
		list.Add ("VIEW_USER_INFO_SELECT_GENDER");
		list.Add ("VIEW_USER_INFO_RANDOM_NAME_REQ");
		list.Add ("VIEW_USER_INFO_RANDOM_NAME_RES");
		list.Add ("VIEW_USER_INFO_INIT_INFO_REQ");
		list.Add ("VIEW_USER_INFO_INIT_INFO_RES");
		list.Add ("VIEW_USER_INFO_RENAME_UPDATE");
		return list;
	}

	public override void HandleNotification (INotification noti)
	{
		switch (noti.Name) {
		case "VIEW_USER_INFO_INIT_VIEW":
			OnInitView ();
			break;
		case "VIEW_USER_INFO_SELECT_GENDER":
			OnSelectGender ((int)noti.Body);
			break;
		case "VIEW_USER_INFO_RANDOM_NAME_REQ":
			SendRandomName ();
			break;
		case "VIEW_USER_INFO_RANDOM_NAME_RES":
			OnRandName ((string)noti.Body);
			break;
		case "VIEW_USER_INFO_INIT_INFO_REQ":
			SendInitInfo ();
			break;
		case "VIEW_USER_INFO_INIT_INFO_RES":
			OnInitInfo ();
			break;
		case "VIEW_USER_INFO_RENAME_UPDATE":
			UpdateName ((string)noti.Body);
			break;
		}
	}

	private void OnInitView ()
	{
		SendRandomName ();

		RoleProxy roleProxy=AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
		List<RoleInfo> roleList= roleProxy.GetRoleList();
		// The role list needs at least two entries; index 1 is what the female toggle sends, so a
		// player who never touches a toggle submits the role the view shows as selected.
		m_avatar = roleList[1].typeId;
	}

	private void OnSelectGender (int avatar)
	{
		m_avatar = avatar;
	}

	private void SendRandomName ()
	{
		string first = RoleNameCfg.GetFirstName ();
		string second = RoleNameCfg.GetSecondName ();
		// The name is built locally from two config parts and applied through the same path as the
		// RANDOM_NAME_RES notification.
		OnRandName (first + second);
	}

	private void OnRandName (string name)
	{
		m_randName = name;
		// Setting the input text raises its change listener, which sends RENAME_UPDATE back here
		// and stores the same value again.
		View.SetRandName (m_randName);
	}

	private void UpdateName (string name)
	{
		// Stores the name without calling SetRandName, so typing does not write back into the
		// input and start a loop.
		m_randName = name;
	}

	private void SendInitInfo ()
	{
		// When the helper rejects the name, nothing is sent.
		if (!DataWrapperHelper.UserNicknameTip(m_randName))
		{
			return;
		}

		if (m_randName.Length > 0) {
			UserProxy userProxy = AppFacade.Instance.RetrieveProxy (UserProxy.NAME) as UserProxy;
			userProxy.SendUserInitialize (m_avatar, m_randName);
		} else {
			TipsNoticeView.Instance.ShowTipsRed (I18nCfg.GetI18nWithLang ("txt_user_info_name_not_null"), 0);
		}
	}

	private void OnInitInfo ()
	{
		View.Hide ();
	}
}
