/*
 * Runs login and loading as a chain of callbacks, and each step reports a progress value through
 * VIEW_LOADING_UPDATE_MESSAGE. The order is InitSdk, SdkLogin, SendServCfg and CheckAssetUpdate,
 * which starts LoadCfg and the TCP connect. After the connect succeeds, LoadingMediator calls
 * OnConnectLoginServ, which leads to OnConnectHallServ and then SendProtocols. UserProxy holds the
 * shared state: SdkInfo from the SDK login and Token from the token exchange. Task states are
 * marked on MgrHelper.Game, and several of these steps then send VIEW_LOADING_TASK_CHECK.
 */
using System;
using UnityEngine;
public class LoadingProxy : Proxy, IProxy {
	public static string NAME = "LoadingProxy";

	public LoadingProxy() : base(NAME) {
	}

	public void InitSdk() {
		Debug.Log ("===================================================");
		// Marks login state true with the current server time. SendProtocols marks it false once
		// player info is obtained.
		MgrHelper.Timer.SetLoginState (TJTimeMgr.Instance.GetServerTime(), true);
		MgrHelper.Game.State = enGameState.Loading;
		// Without network, this shows a quit box, flags the game as abnormal and returns, so no
		// later step runs.
		if (!NetHelper.Instance.NetAvailable) {
			UIHelper.ShowMsgBoxWithQuit(I18nCfg.NetNotavailable);
			MgrHelper.Updater.SetIsGameAbnormal (true);
			return;
		}
		Debug.Log ("ElvoBex初始化信息");
		string strText = I18nCfg.AccountInit;
		AppFacade.Instance.SendNotification("VIEW_LOADING_UPDATE_MESSAGE", new LoadingValue(8, strText));
		// SdkLogin is called only from this init callback, so login never starts before init
		// reports back. The json argument is not read.
		ElvoBexBridgingMgr.Instance.InitSDK(new InitSDKCallback((string json)=>{
			Debug.Log("ElvoBex初始化信息完成");
			SdkLogin();
		}));
	}

	public void SdkLogin() {
		Debug.Log ("ELVOBEX登錄");
		var strText = I18nCfg.AccountLogin;
		AppFacade.Instance.SendNotification("VIEW_LOADING_UPDATE_MESSAGE", new LoadingValue(12, strText));
		ElvoBexBridgingMgr.Instance.Login(new LoginCallback((string json)=> {
			Debug.Log("ELVOBEX登錄完成");
			// An empty reply is treated as failure: a quit box is shown and the chain stops here.
			if(json == string.Empty) {
				Debug.Log("ELVOBEX登錄失败");
				MessageBoxCallback callback = new MessageBoxCallback();
				callback.content = I18nCfg.AccountLoginFailed;
				callback.middleBtnCb = delegate() {
				};
				UIHelper.ShowMsgBoxWithQuit(callback.content);
				return;
			}
			// The stored SdkInfo is read later by OnConnectLoginServ (access token, device id and
			// version code) and by CheckAssetUpdate.
			SdkLoginInfo loginInfo = JsonUtil.DeserializeJsonToObject<SdkLoginInfo>(json);
			UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
			userProxy.SdkInfo = loginInfo;
			SettingUtil.SetResVer(loginInfo.versionName);

			SendServCfg ();

		}));


	}

	public void CheckAssetUpdate() {
		var strText = I18nCfg.ChenckUpdate;
		AppFacade.Instance.SendNotification("VIEW_LOADING_UPDATE_MESSAGE", new LoadingValue(26, strText));
		// Inside this callback, LoadCfg only starts its load before ConnectLoginServ runs, so
		// config loading and the server login proceed side by side.
		MgrHelper.Updater.CheckUpdateAsset(new UpdaterCallBack(()=> {
			Debug.Log("更新完成");
			MgrHelper.Game.SetLoadingTaskState(enLoadingTask.UpdateAsset, true);
			LoadCfg();
			UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
			ConnectLoginServ(userProxy.SdkInfo);
		}));
	}

	private void LoadCfg() {
		MgrHelper.Cfg.LoadCfg(new LoadCfgCallBack(()=> {
			Debug.Log("加载配置完成");
			// The load callback queues its work through MainThreadQueueMgr instead of marking the
			// task and notifying directly.
			MgrHelper.MainThreadQueueMgr.AddTask(delegate() {
				Debug.Log ("本地配置文件加载完成");
				MgrHelper.Game.SetLoadingTaskState(enLoadingTask.LoadLocalCfg, true);
				AppFacade.Instance.SendNotification("VIEW_LOADING_TASK_CHECK");
			});
		}));
	}

	public void SendServCfg() {
		var strText = I18nCfg.LoadingCfg;
		AppFacade.Instance.SendNotification("VIEW_LOADING_UPDATE_MESSAGE", new LoadingValue(23, strText));
		GameConfigReq req = new GameConfigReq ();
		req.store = AppConst.PayStore;
		// The config_get response fills ServUrl, whose server address ConnectLoginServ reads next.
		NetHelper.Instance.StartCoroutinePost<GameConfigRes>("config_get", JsonUtil.SerializeObject(req), new HttpPostCallback<GameConfigRes>((GameConfigRes res)=>{
			MgrHelper.Game.ServUrl = res.config;
			CheckAssetUpdate();
		}));
	}

	private void ConnectLoginServ(SdkLoginInfo info) {
		var strText = I18nCfg.ConnectServer;
		AppFacade.Instance.SendNotification("VIEW_LOADING_UPDATE_MESSAGE", new LoadingValue(52, strText));
		// Splits the address on ':' into host and port. For example, "h:9000" connects to h on
		// port 9000.
		string[] host = MgrHelper.Game.ServUrl .server .address.Split(':');
		Debug.Log("host[0]:"+host[0]);
		Debug.Log("int.Parse(host[1]):"+int.Parse(host[1]));
		NetHelper.Instance.TcpConnectAsync(host[0], int.Parse(host[1]));
	}

	public void OnConnectLoginServ() {
		UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

		GameLoginReq req = new GameLoginReq();
		req.type = AppConst.LoginType;
		req.value = userProxy.SdkInfo.touchUser.accessToken;
		req.timeZoneOffset = TimeHelper.GetTimeZoneOffset();
		req.locale = SettingUtil.GetLangStr();
		req.deviceId = userProxy.SdkInfo.deviceId;
		req.store = AppConst.PayStore;
		req.version = userProxy.SdkInfo.versionCode;
		// Exchanges the SDK access token for a server token and stores it on UserProxy.
		// OnConnectHallServ then sends that token with userLogin.
		NetHelper.Instance.Send<GameLoginRes>("userExchangeToken", req, new SocketCallBackOne<GameLoginRes>((GameLoginRes res)=>{
			UnityEngine.Debug.Log("------ token:"+res.result.token);
			userProxy.Token = res.result.token;
			OnConnectHallServ();
		}));
	}

	public void OnConnectHallServ() {
		var strText = I18nCfg.ConnectServer;
		UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

		AppFacade.Instance.SendNotification("VIEW_LOADING_UPDATE_MESSAGE", new LoadingValue(56, strText));

		UserLoginReq req = new UserLoginReq();
		req.token = userProxy.Token;
		NetHelper.Instance.Send<UserLoginRes>("userLogin", req, new SocketCallBackOne<UserLoginRes>((UserLoginRes msg)=>{
			SendProtocols();
		}));
	}

	public void SendProtocols() {
		var strText = I18nCfg.ConnectServer;
		AppFacade.Instance.SendNotification("VIEW_LOADING_UPDATE_MESSAGE", new LoadingValue(60, strText));
		// Removing first makes the null check add a fresh ProtocolMgr, so each run, including
		// CheckAgain retries, gets a new manager.
		AppFacade.Instance.RemoveMgr("ProtocolMgr");
		ProtocolMgr protocolMgr = AppFacade.Instance.GetMgr<ProtocolMgr>("ProtocolMgr");
		if (protocolMgr == null) {
			AppFacade.Instance.AddMgr<ProtocolMgr>("ProtocolMgr");
			protocolMgr = AppFacade.Instance.GetMgr<ProtocolMgr>("ProtocolMgr");
		}
		// The preload callback marks PreloadAsset separately from the ObtainPlayerInfo mark below.
		// Each one sends its own task check, so game start waits for both.
		protocolMgr.Run(new ProtocolMgr.ProtocolCallBack(()=> {
			MgrHelper.Game.Preload(new LoadNativeResCallBack(()=>{
				Debug.Log("預加載完成");
				MgrHelper.Game.SetLoadingTaskState(enLoadingTask.PreloadAsset, true);
				AppFacade.Instance.SendNotification("VIEW_LOADING_TASK_CHECK");
			}));
			AppFacade.Instance.RemoveMgr("ProtocolMgr");
			MgrHelper.Game.SetLoadingTaskState(enLoadingTask.ObtainPlayerInfo, true);
			AppFacade.Instance.SendNotification("VIEW_LOADING_TASK_CHECK");
			MgrHelper.Timer.SetLoginState (TJTimeMgr.Instance.GetServerTime(), false);
		}));
	}

	/// <summary>
	/// LoadingMediator calls this when the user is already in a game.
	/// </summary>
	public void OnConnectGameServ() {
		MgrHelper.Table.SendJoin();
	}
}
