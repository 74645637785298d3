using System;
using System.IO;
using System.Security.Cryptography;
using System.Collections.Generic;
using UnityEngine;
using Engine;
using System.Threading;
using System.Net;
public class UpdaterMgr : MonoBehaviour
{
    private List<string> m_downloadFiles = new List<string>();
    private UpdaterCallBack m_callBack;
    private bool m_bFinishUpdate = false;

    public UpdaterMgr( ) 
    {

    }
    public void CheckUpdateAsset( UpdaterCallBack callback )
    {
        if(!AppConst.UpdateMode || m_bFinishUpdate)
        {
            if(callback != null)
            {
                callback();
                callback = null;
            }
            return;
        }
        m_callBack = callback;
        SendMyFilesList();
    }

    public void SendMyFilesList()
    {

        string path = PathHelper.DataPath;
        if(!Directory.Exists(path))
        {
            Directory.CreateDirectory( path );
        }
        string[] files = Directory.GetFiles(path);
        FileMd5Req req = new FileMd5Req();
        req.userFileList = new List<FileMd5>();

        Debug.LogFormat("SendMyFilesList Begin: {0}", TJTimeMgr.Instance.GetServerTime());

        for(int i = 0; i < files.Length; i++)
        {
            var file = files[i];
            string name = file.Substring(file.Length - file.Split(new char[] { '/' })[file.Split(new char[] { '/' }).Length - 1].Length, file.Split(new char[] { '/' })[file.Split(new char[] { '/' }).Length-1].Length);

            if(name.IndexOf("AssetPackage_") != -1)
                continue;

            FileMd5 fmd5 = new FileMd5();
            fmd5.md5 = CryptHelper.md5file(file);
            fmd5.name = name;
            req.userFileList.Add(fmd5);
        }
        Debug.LogFormat("SendMyFilesList End: {0}", TJTimeMgr.Instance.GetServerTime());

        string url = "http://203.0.113.10:8888/qzhnmj_1.0.0.apk";
        DeleteAsset (new List<string>() { "qzhnmj_1.0.0.apk" });
        OnHttpDownLoad( url, 4407 );
    }


    public void DeleteAsset( List<string> fileList )
    {
        if(fileList == null)
            return;

        var path = PathHelper.DataPath;
        foreach (var file in fileList) {
            var delpath = path + file;
            Debug.LogFormat( "Delete asset file : {0}", delpath );
            File.Delete(delpath);
        }
    }

    void OnThreadCompleted( NotiData data)
    {
        switch ( data.Name ) {
            case "VIEW_LOADING_UPDATE_EXTRACT":
                {
                    break;
                }
            case "VIEW_LOADING_UPDATE_DOWNLOAD":
                {
                    m_downloadFiles.Add(data.Param.ToString());
                    break;
                }
        }
    }
    void OnUpdateFailed(string file)
    {
        AppFacade.Instance.SendNotification("VIEW_LOADING_UPDATE_MESSAGE",new LoadingValue(50,I18nCfg.UpdateFailed));
        MessageBoxTitleCallback callback = new MessageBoxTitleCallback();
        callback.title = I18nCfg.WarmReminder;
        callback.content = I18nCfg.UpdateFailed;
        callback.middleBtnCb = delegate ()
        {
            Application.Quit();
        };
        UIMgr.Instance.Show<MessageBoxViewWithTitle>(callback);
    }
    bool IsDownOK( string file )
    {
        return m_downloadFiles.Contains( file );
    }

    public void OnResInit()
    {
        MgrHelper.Res.Init();
    }

    public void OnHttpDownLoad( string url, int packSize )
    {
        if (url == null || url == string.Empty || packSize == 0) {
            Debug.Log ("資源已是最新, 无需更新");
            MgrHelper.MainThreadQueueMgr.AddTask(()=> {
                OnResInit();
                if(m_callBack != null) {
                    m_callBack();
                    m_callBack = null;
                }
            });
            return;
        }
        var fileDirectory = PathHelper.DataPath;
        string fileName = url.Substring(url.LastIndexOf('/') + 1);
        fileName = string.Format("AssetPackage_{0}", fileName);

        string filePath = fileDirectory + fileName;
        FileStream fs = new FileStream(filePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
        var downloadSize = fs.Length;
        if(fs != null)
            fs.Close();
        var messageBox = new MessageBox4G();
        messageBox.m_bytecount = packSize - downloadSize;
        messageBox.m_callback = ()=> {
            AppFacade.Instance.SendNotification("VIEW_LOADING_DOWNLOAD_START");
            Debug.LogFormat("启动更新下载, url = {0}, packageSize = {1}", url, packSize);
            AppFacade.Instance.SendNotification("VIEW_LOADING_DOWNLOAD_ASSET",new KeyValuePair<int,int>(0,(int)packSize));
            TaskThread.Instance.AddTask( delegate () {
                if( !Directory.Exists( fileDirectory ) )
                    Directory.CreateDirectory(fileDirectory);
                while(true) {
                    if (Downloading(filePath, url, (int)packSize))
                        break;

                    Debug.Log("下載:網絡異常 2秒后 重試");
                    Thread.Sleep(2000);
                }

                Debug.Log("解压！！！~~ 调用安装~~~ filePath = "+ filePath);
                UnZip(filePath);
            });
        };
        MgrHelper.MainThreadQueueMgr.AddTask(()=> {
            AppFacade.Instance.SendNotification("VIEW_LOADING_DOWNLOAD_4G_BOX", messageBox);
        });
    }

    private void UnZip( string filePath ) {
        
        try {
            ZipHelper.UnZipWithPath(filePath);
            Debug.Log( "解壓成功" );

            File.Delete(filePath);

            MgrHelper.MainThreadQueueMgr.AddTask(()=> {
                AppFacade.Instance.SendNotification("VIEW_LOADING_DOWNLOAD_END");
                OnResInit();
                m_bFinishUpdate = true;
                if( m_callBack != null ) {
                    m_callBack();
                    m_callBack = null;
                }
            });
        } catch( Exception err ) {
            Debug.Log( "解壓失敗, Error : " + err.ToString() );
            File.Delete( filePath );
            MgrHelper.MainThreadQueueMgr.AddTask(()=> {
                Debug.Log( "更新失敗-請重啟遊戲重新更新" );
            });
        }
    }

    bool Downloading( string filePath, string url, int packageSize ) {
        Debug.LogFormat("正在嘗試下載資源 : {0}, size = {1}", url, packageSize);
        bool isExist = File.Exists(filePath);

        System.GC.Collect();
        FileStream fs = new FileStream(filePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
        long fileLength = fs.Length;

        MgrHelper.MainThreadQueueMgr.AddTask(()=> {
            AppFacade.Instance.SendNotification("VIEW_LOADING_DOWNLOAD_ASSET",new KeyValuePair<int,int>((int)fileLength , packageSize));
        });
        HttpWebRequest webRequest = null;
        HttpWebResponse webResponse = null;
        Stream httpStream = null;
        try {
            webRequest = (HttpWebRequest)System.Net.WebRequest.Create(url);
            webRequest.ReadWriteTimeout = 30000; //读写超时改为30秒  
            webRequest.KeepAlive = false;
                
            webRequest.AddRange ((int)fileLength);
            webResponse = (HttpWebResponse)webRequest.GetResponse();
            if (webResponse.StatusCode != HttpStatusCode.OK && webResponse.StatusCode != HttpStatusCode.PartialContent) {
                Debug.Log("網絡連接異常, 下载失败");
                throw new Exception ();
            }
            long contentLength = webResponse.ContentLength;
            fs.Seek(fileLength, SeekOrigin.Begin);

            httpStream = webResponse.GetResponseStream ();

            long lastFileLength = fileLength;
            int flashTime = 0;
            while( true )
            {
                flashTime++;
                if( contentLength <= 0 )
                {
                    Debug.Log ("下载完成~！");
                    break;
                }
                if (webResponse.StatusCode != HttpStatusCode.OK && webResponse.StatusCode != HttpStatusCode.PartialContent) {
                    Debug.Log("網絡連接異常, 下载失败");
                    throw new Exception ();
                }
                    
                if( !httpStream.CanRead )
                {
                    Thread.Sleep( 50 );
                    continue;
                }
                byte[] btBuffer = new byte[ 8192 ];
                int bytesSize = httpStream.Read(btBuffer, 0, btBuffer.Length);
                if( bytesSize > 0 )
                {
                    fs.Write( btBuffer, 0, bytesSize );
                    fileLength += bytesSize;
                    contentLength -= bytesSize;
                    fs.Flush();
                    if (fileLength > 1024 * 100 + lastFileLength || fileLength >= packageSize||flashTime >=10) // 100k 更新一次进度
                    {
                        lastFileLength = fileLength;
                        flashTime = 0;
                        MgrHelper.MainThreadQueueMgr.AddTask( () => {
                            AppFacade.Instance.SendNotification("VIEW_LOADING_DOWNLOAD_ASSET",new KeyValuePair<int,int>((int)fileLength , packageSize));
                        });
                    }
                }
                else
                {
                    throw new Exception ();
                }
            }

            httpStream.Close ();
            httpStream.Dispose ();
            webResponse.Close ();
            webRequest.Abort ();
            fs.Close ();
            fs.Dispose ();
            return true;
        } catch (Exception e) {
            e.StackTrace.ToString ();
            if( httpStream != null ) {
                httpStream.Close ();
                httpStream.Dispose ();
                httpStream = null;
            }
            if( webResponse != null ) {
                webResponse.Close ();
                webResponse = null;
            }
            if( webRequest != null ) {
                webRequest.Abort ();
                webRequest = null;
            }
            if (fs != null) {
                fs.Close ();
                fs.Dispose ();
                fs = null;
            }
            return false;
        }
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

            MgrHelper.Game.Interval3SQuitGame();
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

    public void SetIsGameAbnormal( bool isGameAbnormal )
    {
    }
}
