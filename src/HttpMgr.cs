using System.Security.Cryptography;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Engine;


#region HTTP BASE

public class HttpBaseRes
{
    public string Payload { get; set; }
    public string Code { get; set; }
    public uint Time { get; set; }
    public bool Result { get; set;}
    public string Hash { get; set; }
}

public class HttpBaseResPayload<T>
{
    public T Data { get; set; }
}

public class HttpErrorMessage
{
    public string message { get; set; }
    public ErrorData data { get; set; }
}

public class HttpErrorData
{
    public HttpErrorMessage error_data { get; set; }
}

public class HttpOldVersion
{
    public string package_id { get; set; }
}

public class OldVersionMessage
{
    public string message { get; set; }
    public HttpOldVersion data { get; set; }
}
#endregion

public class HttpMgr :MonoBehaviour
{
    public void StartCoroutinePost<T>( string action, string payload, HttpPostCallback<T> callback ) {
        Debug.Log(string.Format("--- http請求 --- action：{0} \n {1}", action, payload));
        Dictionary<string,string> server_params =Engine.StringHelper.SortePlayload(action, payload);
        string app_url = AppConst.AppUrl + AppConst.GameKey + "/";

        StartCoroutine(PostHttp(action, app_url, server_params, callback));
    }

    IEnumerator PostHttp<T>(string action, string url, Dictionary<string, string> post, HttpPostCallback<T> callback)
    {
        Debug.Log("URL = " + url);
        WWWForm form = new WWWForm();
        foreach(KeyValuePair<string, string> post_arg in post)
        {
            form.AddField (post_arg.Key, post_arg.Value);
        }
        WWW www = new WWW(url,form);
        yield return www;
        AppFacade.Instance.SendNotification("VIEW_LOADING_UPDATE_MESSAGE",new LoadingValue(24,"加載資源"));

        PostRecv<T>(www, callback);
    }

    private void PostRecv<T>( WWW www, HttpPostCallback<T> callback ) {
        if (!string.IsNullOrEmpty (www.error)) {
            Debug.Log("Error : " + www.error);
            MgrHelper.Game.PopConnectErrorWindow(I18nCfg.ContactService);
        } else {
            Debug.Log(www.text);
            HttpBaseRes data = JsonUtil.DeserializeObject<HttpBaseRes> (www.text);
            if (data.Result) {
                HttpBaseResPayload<T> payload = JsonUtil.DeserializeObject<HttpBaseResPayload<T>>(data.Payload);
                callback(payload.Data);
            } else {
                switch (data.Code) {
                case "VERSION_TOO_OLD":
                    VersionTooOld(data);
                    break;
                case "MAINTENANCE":
                    ServMaintenance(data);
                    break;
                default:
                    UnknowServError();
                    break;
                }

            }
        }
    }

    public void Post<T>( string action, string payload, HttpPostCallback<T> callback ) {
        Debug.Log(string.Format("--- http請求 --- action：{0} \n {1}", action, payload));
        Dictionary<string,string> server_params =Engine.StringHelper.SortePlayload(action, payload);
        string app_url = AppConst.AppUrl + AppConst.GameKey + "/";
        Debug.Log("URL = " + app_url);
        WWWForm form = new WWWForm ();
        foreach(KeyValuePair<string, string> post_arg in server_params)
        {
            form.AddField (post_arg.Key, post_arg.Value);
        }
        WWW www = new WWW(app_url,form);

        MgrHelper.MainThreadQueueMgr.AddTask(()=>
        {
            StartCoroutine(WaitRecv<T>(www, callback));
        });
    }

    private IEnumerator WaitRecv<T>( WWW www, HttpPostCallback<T> callback ) {
        yield return www;
        PostRecv<T>(www, callback);
    }

    void VersionTooOld(HttpBaseRes res)
    {
        MessageBoxCallback callback = new MessageBoxCallback();
        callback.content = I18nCfg.VersionTooLow;
        callback.middleBtnCb = delegate ()
        {
            OldVersionData data = JsonUtil.DeserializeObject<OldVersionData> (res.Payload);
            string packId = data.error_data.data.package_id == string.Empty? AppConst.PackageName : data.error_data.data.package_id;

            ElvoBexBridgingMgr.Instance.OpenAppStore(packId);

            Application.Quit();
        };
        UIMgr.Instance.Show<MessageBoxView>(callback);
    }

    void ServMaintenance(HttpBaseRes res)
    {
        HttpErrorData data = JsonUtil.DeserializeObject<HttpErrorData> (res.Payload);
        string msg = string.Format(I18nCfg.ServerMaintenance, data.error_data.message, TimeHelper.TimeSpan2Hms(data.error_data.data.ttl));
        UIHelper.ShowMsgBoxWithQuit (msg);
    }

    void UnknowServError()
    {
        UIHelper.ShowMsgBoxWithQuit (I18nCfg.ContactService);
    }
}
