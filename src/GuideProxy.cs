/*
 * Keeps the user's custom key-value data in sync with the server and answers lookups from a local
 * copy. CustomDateAllInfoReq replaces the cached list with the server's full list.
 * CustomDateUpdateReq sends one pair and writes it into the cache through
 * ChangeOrAddCustomDateValue, but only when the server reports success. CustomDateInfoReq sends a
 * query for a single key and ignores the reply. The request and response classes here are the
 * message shapes these calls use.
 */
using System.Collections.Generic;

#pragma warning disable 0649

//{ 请求客户端缓存所有的用户自定义数据 }
public class CustomDateAllInfoReq
{

}

public class CustomDateKeyValue
{
    public string key;
    public string value;
}

public class CustomDateAllInfoResult
{
    public List<CustomDateKeyValue> list;
}

public class CustomDateAllInfoRes
{
    public CustomDateAllInfoResult result;
}

//{ 主动查询用户的某个自定义数据 }
public class CustomDateInfoReq
{
    public string key;
}

public class CustomDateInfoRes
{
    public CustomDateKeyValue result;
}


//{ 主动更新用户的某个自定义数据 }
public class CustomDateUpdateReq
{
    public string key;
    public string value;
}

public class CustomDateUpdateRes
{
    public bool result;
}
#pragma warning restore 0649


public class GuideProxy : Proxy
{
    public static string NAME = nameof(GuideProxy);
    /// <summary>
    /// Null until a full list arrives through OnRecv or CustomDateAllInfoReq; lookups and updates
    /// enumerate it, so it must be set before they run.
    /// </summary>
    public List<CustomDateKeyValue> m_allInfo;


    public GuideProxy() : base(NAME)
    {

    }

    public void OnRecv(List<CustomDateKeyValue> list)
    {
        m_allInfo = list;
    }

    public void CustomDateAllInfoReq()
    {
        NetHelper.Instance.Send<CustomDateAllInfoRes>("customDateAllInfo", null, (SocketCallBackOne<CustomDateAllInfoRes>)((bl) =>
        {
            this.m_allInfo = bl.result.list;
        }), false, null);
    }

    public void CustomDateInfoReq(string key)
    {
        CustomDateInfoReq req = new CustomDateInfoReq();
        req.key = key;

        NetHelper.Instance.Send<CustomDateInfoRes>("customDateInfo", req, (SocketCallBackOne<CustomDateInfoRes>)((bl) =>
        {

        }), false, null);
    }


    public void CustomDateUpdateReq(string key, string value)
    {
        CustomDateUpdateReq req = new CustomDateUpdateReq();
        req.key = key;
        req.value = value;

        NetHelper.Instance.Send<CustomDateUpdateRes>("customDateUpdate", req, (SocketCallBackOne<CustomDateUpdateRes>)((bl) =>
        {
            if (bl.result == true)
            {
                ChangeOrAddCustomDateValue(key, value);
            }
        }), false, null);
    }

    public string GetCustomDateValue(string key)
    {
        foreach (CustomDateKeyValue keyValue in m_allInfo)
        {
            if (keyValue.key == key)
            {
                return keyValue.value;
            }
        }

        // A missing key reads as an empty string, exactly like a key stored with an empty value.
        return string.Empty;
    }

    /// <summary>
    /// Updates the first entry whose key matches, or appends a new pair when none does; duplicates
    /// already in the list are left alone.
    /// </summary>
    public void ChangeOrAddCustomDateValue(string key, string value)
    {
        bool result = false;
        foreach (CustomDateKeyValue keyValue in m_allInfo)
        {
            if (keyValue.key == key)
            {
                keyValue.value = value;
                result = true;
                break;
            }
        }

        if (result == false)
        {
            CustomDateKeyValue keyValue = new CustomDateKeyValue();
            keyValue.key = key;
            keyValue.value = value;
            m_allInfo.Add(keyValue);
        }
    }

}
