/*
 * Builds the first-login profile screen: a name input, a dice button, a confirm button and male
 * and female toggles, each with a Spine preview. Awake sends COMMAND_INIT_USER_INFO with the view
 * as its body, then wires the widgets. Each widget event becomes a notification for
 * InitUserInfoMediator, which calls back into SetRandName and Hide. Active opens the popup and
 * sends VIEW_USER_INFO_INIT_VIEW, which fills in a random name. ShowSelectRole keeps exactly one
 * of the two previews highlighted.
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

	public class InitUserInfoView : UIView
	{


		private InputField m_inputName;
		private SkeletonGraphic m_graphicMan;
		private Image m_imgBaseMan;
		private Image m_lightMan;
		private SkeletonGraphic m_graphicGirl;
		private Image m_imgBaseGirl;
		private Image m_lightGirl;
		/// <summary>
		/// 1 means male and 2 means female. It starts at 0, so the first ShowSelectRole(2) in Awake
		/// is not cut short by the early return.
		/// </summary>
		private int m_curIndex;
		private List<Image> m_avatars = new List<Image>();
		/// <summary>
		/// Filled in Awake with eff_light_1 and eff_light_2, in that order.
		/// </summary>
		private List<Transform> m_light = new List<Transform>();



		public InitUserInfoView () : base (UIType.Top, UIMode.DoNothing, UICollider.Normal)
		{
			UIName = "UI_InRole";
			UIPath = PathUtil.GetUIPath (UIName);

			// The command is registered at construction, so it already exists when Awake sends it.
			AppFacade.Instance.RegisterCommand ("COMMAND_INIT_USER_INFO", typeof(InitUserInfoViewCommand));
		}

		public override void Awake (GameObject go)
		{
			base.Awake (go);
			go.AddComponent<ScreenSafeAreaAdapter> ();
			AppFacade.Instance.SendNotification ("COMMAND_INIT_USER_INFO", this);
			RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy (RoleProxy.NAME) as RoleProxy;
			// The toggle handlers capture this list and send index 0 for male and index 1 for
			// female, so it needs at least two entries.
			List<RoleInfo> roleList = roleProxy.GetRoleList ();

			m_inputName = GoHelper.Get<InputField> (transform, "img_bg_name");
			m_inputName.keyboardType = TouchScreenKeyboardType.Default;
			m_inputName.onValueChanged.AddListener ((string text) => {
				Debug.Log (text);
				// This only updates the mediator's stored name. The field itself was already
				// changed by the user.
				AppFacade.Instance.SendNotification ("VIEW_USER_INFO_RENAME_UPDATE", text);
			});

			TButton btnOk = GoHelper.Get<TButton> (transform, "btn_game");
			btnOk.onClick.AddListener (() => {
				AppFacade.Instance.SendNotification ("VIEW_USER_INFO_INIT_INFO_REQ");
			});

			TButton btnCancel = GoHelper.Get<TButton> (transform, "btn_dice");
			btnCancel.onClick.AddListener (() => {
				// This button asks the mediator for a new random name, which is then written into
				// the input.
				AppFacade.Instance.SendNotification ("VIEW_USER_INFO_RANDOM_NAME_REQ");
			});

			Toggle mTogMale = GoHelper.Get<Toggle> (transform, "role_man");
			m_graphicMan = GoHelper.Find<SkeletonGraphic>(mTogMale.transform, "role_morennan/role_morennan");
			m_lightMan = GoHelper.Get<Image>(mTogMale, "img_bg_light");
			m_imgBaseMan = GoHelper.Get<Image> (mTogMale, "img_bg_base");
			mTogMale.onValueChanged.AddListener ((bool value) => {
				// Handlers act only when a toggle turns on, so the toggle that turns off in the
				// same group sends nothing.
				if (value) {
					ShowSelectRole (1);
 					Debug.Log("male "+value);
					AppFacade.Instance.SendNotification ("VIEW_USER_INFO_SELECT_GENDER", roleList[0].typeId);
					MgrHelper.Sound.PlayRoleEffect(1,27);
				}
			});

			Toggle mTogFemale = GoHelper.Get<Toggle> (transform, "role_girl");
			m_graphicGirl = GoHelper.Find<SkeletonGraphic>(mTogFemale.transform, "role_morennv/role_morennv");;
			m_lightGirl = GoHelper.Get<Image>(mTogFemale, "img_bg_light");
			m_imgBaseGirl = GoHelper.Get<Image> (mTogFemale, "img_bg_base");
			mTogFemale.onValueChanged.AddListener ((bool value) => {
				if (value) {
					ShowSelectRole (2);
					Debug.Log("female "+value);
					AppFacade.Instance.SendNotification ("VIEW_USER_INFO_SELECT_GENDER", roleList[1].typeId);
					MgrHelper.Sound.PlayRoleEffect(2,27);
				}
			});

			ShowSelectRole(2);//一次都不选就是女孩，所以默认选女生。
			m_light.Clear();
			// i takes the values 1 and 2, which give the names eff_light_1 and eff_light_2.
			for (int i = 1; i < 3; i++)
            {
				Debug.Log(string.Format("eff_light_{0}", i));
				Transform item=GoHelper.Get<Transform>(transform, string.Format("eff_light_{0}", i)); 
                m_light.Add(item);
            }
		}


		/// <summary>
		/// Highlights one role and dims the other. For i = 1, male gets scale 1, full colour, a
		/// looping Hi_1 and its light on, while female gets scale 0.9, 0.5 grey, Idle_1 and its
		/// light off. For i = 2, female is highlighted and male shrinks to 0.8.
		/// </summary>
		private void ShowSelectRole (int i)
		{	
			// Re-selecting the current role returns here, so its animation is not restarted.
			if (m_curIndex == i)
				return;
			
			m_curIndex = i;

			float sMale = 0f;
			float sFemale = 0f;
			if (i == 1) {
				sMale = 1;
				sFemale = 0.9f;
			} else {
				sMale = 0.8f;
				sFemale = 1;
			}

			m_graphicMan.AnimationState.SetAnimation (0, i == 1 ? "Hi_1" : "Idle_1", true);
			m_graphicMan.transform.localScale = new Vector3 (sMale, sMale, sMale);
			m_graphicMan.color = i == 1 ? new Color (1, 1, 1, 1) : new Color (0.5f, 0.5f, 0.5f, 1);
			m_lightMan.gameObject.SetActive (i == 1 ? true : false);
			m_imgBaseMan.color = i == 1 ? new Color (1, 1, 1, 1) : new Color (0.5f, 0.5f, 0.5f, 1);

			m_graphicGirl.AnimationState.SetAnimation (0, i == 2 ? "Hi_1" : "Idle_1", true);
			m_graphicGirl.transform.localScale = new Vector3 (sFemale, sFemale, sFemale);
			m_graphicGirl.color = i == 2 ? new Color (1, 1, 1, 1) : new Color (0.5f, 0.5f, 0.5f, 1);
			m_lightGirl.gameObject.SetActive (i == 2 ? true : false);
			m_imgBaseGirl.color = i == 2 ? new Color (1, 1, 1, 1) : new Color (0.5f, 0.5f, 0.5f, 1);
		}

		public override void Active ()
		{
			base.Active ();

			PopupHelper.Popup (this, transform.Find ("pan_content"), true);

			// Sent after the popup opens. The mediator sets the name and resets the avatar to the
			// female role, matching the default highlight.
			AppFacade.Instance.SendNotification ("VIEW_USER_INFO_INIT_VIEW");
		}

		public override void Refresh ()
		{
			base.Refresh ();
		}

		public override void Hide ()
		{
			// The base hide and the hall queue check run only after the fade-out completes.
			PopupHelper.Fade (this, transform.Find ("pan_content"), () => {
				base.Hide (true);
				AppFacade.Instance.SendNotification("VIEW_HALL_CHECK_VIEW_QUEUE");
			});
		}

		/// <summary>
		/// The empty body replaces the base class's back-key handling, so the back key has no
		/// effect on this screen.
		/// </summary>
		public override void OnkeyDownBack ()
		{
		}

		public void SetRandName (string name)
		{
			// Assigning text raises onValueChanged, so the mediator also receives a RENAME_UPDATE
			// with this name.
			m_inputName.text = name;
		}
	}
