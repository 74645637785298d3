/*
 * Shows a player's match-room history as a scrolling list inside a popup. The record list arrives
 * through Data when the view becomes active. ShowMatchRecord gives the ScrollDynamicContent a
 * callback that fills each row from the list, then scrolls back to the top after a short delay.
 * Awake binds the widgets before Active uses them, and Hide waits for the fade-out before hiding
 * the view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;

/// <summary>
/// 比赛场房间记录（玩家的比赛场记录：用时间来排序的，记录玩家的比赛成绩，并且可以查看）
/// </summary>
public class MatchRoomHistoryView : UIView
{
    #region 声明

    /// <summary>
    /// 手牌记录
    /// </summary>
    private Transform m_content;
    /// <summary>
    /// 内容填充滚动条
    /// </summary>
    private ScrollDynamicContent m_dynaminContent;
    /// <summary>
    /// 滚动条内部填充item
    /// </summary>
    private Transform m_itemTemplate;

    /// <summary>
    /// 进入view时间 
    /// </summary>
    private int m_time;
    #endregion

    /// <summary>
    /// A normal UI layer that does nothing to other views. The prefab path is derived from UIName,
    /// so UIName must be set first.
    /// </summary>
    public MatchRoomHistoryView()
        : base(global::UIType.Normal, global::UIMode.DoNothing, global::UICollider.Normal)
    {
        UIName = "UI_HandRecord_1";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    private void ShowMatchRecord(List<MatchRoomInfo> matchRoomList)
    {
        // Rows are reused by the scroll content. A row gets its MatchRoomItemView and bound
        // widgets only the first time it is seen, and after that only its Room changes and it is
        // redrawn.
        m_dynaminContent.initItemView = (nIndex, item) =>
        {
            if (nIndex < 0 || nIndex > matchRoomList.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }
            MatchRoomItemView matchRoomItemView = item.GetComponent<MatchRoomItemView>();
            if (matchRoomItemView == null)
            {
                matchRoomItemView = item.gameObject.AddComponent<MatchRoomItemView>();
                matchRoomItemView.BindWidgets();
            }
            matchRoomItemView.Room = matchRoomList[nIndex];
            matchRoomItemView.InitView();
        };
        // Rows are requested by index through the callback above, so the list it captures must
        // stay the one passed in here.
        m_dynaminContent.Init(matchRoomList.Count);
        // Waits 0.1 s before setting verticalNormalizedPosition to 1, which puts the list at the
        // top.
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.1f);
        seq.OnComplete(() =>
        {
            ScrollRect scrollRect = m_content.GetComponent<ScrollRect>();
            scrollRect.verticalNormalizedPosition = 1;
        });
    }

    #region override 函数

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        BindWidgets();
    }

    void BindWidgets()
    {
        m_content = GoHelper.Get<Transform>(transform, "sv_handrecord");
        m_dynaminContent = GoHelper.Get<ScrollDynamicContent>(transform, "content_handrecord");
    }
    public override void Active()
    {
        base.Active();
        AppFacade.Instance.SendNotification("VIEW_ROOM_HISTORY_INIT_VIEW");
        PopupHelper.Popup(this, transform.Find("node_content"));
        // Data must be a List<MatchRoomInfo>; any other type makes this cast throw.
        ShowMatchRecord((List<MatchRoomInfo>)Data);
    }
    public override void Refresh()
    {
        base.Refresh();
    }
    public override void Hide()
    {
        // base.Hide runs only in the fade's completion callback, after the popup has faded out.
        PopupHelper.Fade(this, transform.Find("node_content"), () => { base.Hide(); });
    }
    #endregion
}
