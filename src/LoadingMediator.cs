/*
 * Forwards loading-screen notifications to a LoadingView and starts the login chain held in
 * LoadingProxy. HandleNotification drops every notification while the view is inactive. Otherwise
 * it puts progress values on the view, sends socket success into LoadingProxy's login and socket
 * failure to an error window, and turns "load to level" into a table join or the hall view.
 * OnInitView starts the chain. CheckAgain restarts it, counting retries on the view's
 * LoadingTimes, and stops retrying after 20.
 */
using System.Collections.Generic;
public class LoadingMediator : Mediator, IMediator {
	public const string NAME = "LoadingMediator";
	public LoadingMediator(LoadingView mainView) : base(NAME, mainView) {
	}
	/// <summary>
	/// The cast back to LoadingView holds because the constructor only accepts a LoadingView as the
	/// view component.
	/// </summary>
	LoadingView View {
		get { return (LoadingView)ViewComponent; }
	}
	public override void OnRegister() {
		base.OnRegister ();
	}
	/// <summary>
	/// Each name here has a case in HandleNotification, and the framework delivers only listed
	/// interests. A new case therefore also needs its name added here.
	/// </summary>
	public override IList<string> ListNotificationInterests() {
		IList<string> intList = new List<string> ();
		intList.Add ("SOCKET_CONNECT_SUCCESS");
		intList.Add("SOCKET_CONNECT_FAILED");
		intList.Add ("VIEW_JOIN_GAME_CONTINUE");
		intList.Add ("SOCKET_CONNECT_DISCONNECT");
		intList.Add("VIEW_LOADING_INIT_VIEW");
		intList.Add ("VIEW_LOADING_LOAD_TO_LEVEL");
		intList.Add("VIEW_LOADING_UPDATE_MESSAGE");
		intList.Add("VIEW_LOADING_UPDATE_DOWNLOAD");
		intList.Add("VIEW_LOADING_UPDATE_EXTRACT");
		intList.Add ("VIEW_CONFIG_PROGRESS");
		intList.Add("VIEW_LOADING_DOWNLOAD_ASSET");
		intList.Add("VIEW_LOADING_DOWNLOAD_START");
		intList.Add("VIEW_LOADING_DOWNLOAD_END");
		intList.Add("VIEW_LOADING_DOWNLOAD_4G_BOX");
		intList.Add ("VIEW_LOADING_GAME_START");
		intList.Add ("VIEW_LOADING_TASK_CHECK");
		intList.Add ("VIEW_LOADING_CHECK_AGAIE");
		return intList;
	}
	public override void HandleNotification(INotification noti) {
		if(!View.isActive()) return;
		switch(noti.Name) {
			// Disconnect and connect failure share one handler, so both end in the same connection
			// error window.
			case "SOCKET_CONNECT_DISCONNECT":
			case "SOCKET_CONNECT_FAILED":
				SocketConnectFailed();
				break;
			case "SOCKET_CONNECT_SUCCESS":
				SocketConnectSuccess();
				break;
			case "VIEW_JOIN_GAME_CONTINUE":
				JoinGame((TableType)noti.Body);
				break;
			case "VIEW_LOADING_INIT_VIEW":
				OnInitView();
				break;
			case "VIEW_LOADING_LOAD_TO_LEVEL":
				RepaleScene();
				break;			
			case "VIEW_LOADING_UPDATE_MESSAGE":
			case "VIEW_LOADING_UPDATE_DOWNLOAD":
			case "VIEW_LOADING_UPDATE_EXTRACT":
			case "VIEW_CONFIG_PROGRESS":
				// These four names share one body type, LoadingValue. For example, OnInitView
				// sends 5 with the start-game text, and this case hands both to SetProgressValue.
				LoadingValue loadingValue = (LoadingValue)noti.Body;
				View.SetProgressValue(loadingValue.value, loadingValue.desc);
				break;
			case "VIEW_LOADING_DOWNLOAD_START":
				View.ShowDownload ();
				break;
			case "VIEW_LOADING_DOWNLOAD_END":
				View.ShowWaiting ();
				break;
			case "VIEW_LOADING_DOWNLOAD_ASSET":
				// The body pairs the current download amount (Key) with the maximum (Value).
				KeyValuePair<int,int> pair = (KeyValuePair<int,int>)noti.Body;
				SetDownloadValue (pair.Key, pair.Value);
				break;
			case "VIEW_LOADING_DOWNLOAD_4G_BOX":
				View.ShowMessageBox ((MessageBox4G)noti.Body);
				break;
			case "VIEW_LOADING_TASK_CHECK":
				// LoadingProxy sends this check after several loading tasks finish. Game start
				// appears on whichever check finds IsFinishLoading true.
				if (MgrHelper.Game.IsFinishLoading ()) {
					View.ShowGameStart ();
				}
				break;
			case "VIEW_LOADING_CHECK_AGAIE":
				CheckAgain ();
				break;
		}
	}

	void SetDownloadValue(int cur,int max){
		View.SetDownloadProcess (cur, max);
	}

	void OnInitView() {
		string str = I18nCfg.StartGame;
		// Sending through the facade loops back into HandleNotification, which sets the bar to 5
		// before the SDK starts.
		AppFacade.Instance.SendNotification("VIEW_LOADING_UPDATE_MESSAGE", new LoadingValue(5, str));
		LoadingProxy loadingProxy = AppFacade.Instance.RetrieveProxy(LoadingProxy.NAME) as LoadingProxy;
		loadingProxy.InitSdk ();
	}

	void RepaleScene() {
		// The bar jumps to 100 before branching. A user already in a game gets a table join
		// through OnConnectGameServ, and any other user gets the hall view.
		View.SetProgressValue(100, I18nCfg.GetI18nWithLang("txt_loading_100"));
		UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		if(userProxy.UserInfo.inGame) {
			LoadingProxy loadingProxy = AppFacade.Instance.RetrieveProxy(LoadingProxy.NAME) as LoadingProxy;
			loadingProxy.OnConnectGameServ();
		} else {
			SingletonMonoBehaviour<UIMgr>.Instance.Show<HallView>();
		}
	}
		
	void JoinGame(TableType tableType) {
		SceneUtil.LoadingGotoGame(tableType);
	}

	void SocketConnectSuccess() {
		LoadingProxy loadingProxy = AppFacade.Instance.RetrieveProxy(LoadingProxy.NAME) as LoadingProxy;
		loadingProxy.OnConnectLoginServ();
	}

	void SocketConnectFailed() {
		UnityEngine.Debug.Log ("SocketConnectFailed");
		MgrHelper.Game.PopConnectErrorWindow (I18nCfg.GetI18nWithLang ("txt_connect_game_fail"));
	}

	void CheckAgain(){
		// The count lives on the view, so it keeps growing across retries while the same view
		// exists.
		View.LoadingTimes++;
		UnityEngine.Debug.Log ("================================== 超时，重连 ~ ~ time:" + View.LoadingTimes);
		// Retries 1 to 20 restart loading. For example, LoadingTimes 21 shows a box whose middle
		// button quits the application.
		if (View.LoadingTimes <= 20) {
			View.SetProgressValue (0, string.Empty);
			// Marks player info as not obtained, stops the thread task and drops the socket.
			// OnInitView then reruns the whole chain from SDK init at progress 5.
			MgrHelper.Game.SetLoadingTaskState (enLoadingTask.ObtainPlayerInfo, false);
			TaskThread.Instance.StopThreadTask ();
			NetHelper.Instance.Disconnect ();
			OnInitView ();
		} else {
			UIHelper.ShowMsgBoxWithMiddleBtn(I18nCfg.NetNotavailable,()=>{
				UnityEngine.Application.Quit();
			});
		}
	}
}
