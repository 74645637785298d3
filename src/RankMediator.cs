/*
 * Connects RankView to notifications and refills its list from RankProxy. It reacts only while the
 * view is active. A current-rank update is applied only if its tab matches the view's open tab,
 * while a tab-on notice refreshes the given tab unconditionally. The guild tab reads guild ranks
 * and builds guild rows; every other tab reads player ranks for that tab and builds player rows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 排行榜界面的事件交互
/// </summary>
public class RankMediator : Mediator, IMediator
{
    public const string NAME = "RankMediator";

    public RankMediator(RankView mainView)
        : base(NAME, mainView)
    {

    }

    private RankView View
    {
        get { return (RankView)ViewComponent; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    #region 重载父类函数--监听通知消息
    public override IList<string> ListNotificationInterests()
    {
        IList<string> result = new List<string>();
        result.Add("view_rank_update_currank");
        result.Add("view_rank_tab_on");

        return result;
    }
    public override void HandleNotification(INotification noti)
    {
        if (!View.isActive())
        {
            return;
        }

        switch (noti.Name)
        {
            case "view_rank_update_currank":
                {
                    // The notification body is cast to enRankTab, so senders must pass the tab
                    // value itself.
                    enRankTab tab = (enRankTab)noti.Body;
                    if (tab == View.RankTab)
                    {
                        UpdateCurRank();
                    }
                    break;
                }
            case "view_rank_tab_on":
                  {

                       enRankTab curTab = (enRankTab)noti.Body;
                       UpdataRank(curTab);

                    break;
                  }
        }
    }

    #endregion

    private void UpdateCurRank()
    {
        enRankTab tab = View.RankTab;
        UpdataRank(tab);
    }
    void UpdataRank(enRankTab tab)
    {
        RankProxy proxy = AppFacade.Instance.RetrieveProxy(RankProxy.NAME) as RankProxy;
        // Only the guild tab uses the guild list; every other tab value goes through
        // GetRanks(tab).
        if (tab == enRankTab.enRankTab_Guild)
        {
            List<RankGuildVo> items = proxy.GetGuildRanks ();
            View.CreateGuildItem(items, tab);
        }
        else
        {
            List<RankRoleVo> items = proxy.GetRanks(tab);
            View.CreatePlayerItem(items,tab);
        }
    }
}
