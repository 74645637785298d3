/*
 * Keeps the player's theme list and current theme id from the server. SendThemeInfo requests
 * themeInfo and stores the reply through OnRecv. SendThemeSet sends the chosen id and records it
 * as current when the reply arrives. GetThemeList and GetCurTheme return what was last stored, so
 * they hold an empty list and 0 until a reply is received.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;

public class ThemeProxy : Proxy, IProxy
{

    public static string NAME = "ThemeProxy";

    private int m_curTheme;

    private List<ThemeVo> m_themeList = new List<ThemeVo>();

    public ThemeProxy() : base(NAME)
    {
        RegisterMessage();
    }

    ~ThemeProxy()
    {
        RemoveMessage();
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    public void OnRecv(ThemeInfoResult result)
    {
        // The list from the reply replaces the stored one rather than being merged into it.
        m_themeList = result.list;
        m_curTheme = result.theme;
    }

    public void SendThemeInfo()
    {
        NetHelper.Instance.
            Send<ThemeInfoRes>("themeInfo", null, (ThemeInfoRes res) => {
                OnRecv(res.result);
            });
    }

    public void SendThemeSet(int themeId)
    {
        ThemeSetReq thisReq = new ThemeSetReq();
        thisReq.id = themeId;
        NetHelper.Instance.
            Send<ThemeSetRes>("themeSet", thisReq, (ThemeSetRes res) => {
                m_curTheme = themeId;
                AppFacade.Instance.SendNotification("bag_view_cur_scene_update");
            });
    }

    private void RegisterMessage()
    {
    }

    private void RemoveMessage()
    {
    }

    public List<ThemeVo> GetThemeList()
    {
        return m_themeList;
    }

    public int GetCurTheme()
    {
        return m_curTheme;
    }
}
