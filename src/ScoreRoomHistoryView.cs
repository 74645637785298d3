/*
 * Popup view that lists past score rooms in a scrolling list that reuses item rows. Awake binds
 * the scroll view and its dynamic content. Active sends a notification, plays the popup animation,
 * and passes Data, cast to a room list, into the list with a per-item callback that shows rooms
 * newest-last-first. Hide plays a fade and hides only when it finishes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//历史战绩UI
public class ScoreRoomHistoryView : UIView
{
	private Transform m_content;
	private ScrollDynamicContent m_dynaminContent;
	private Transform m_itemTemplate;

	public ScoreRoomHistoryView()
		: base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
	{
        UIName = "UI_HandRecord_2";
        UIPath = PathUtil.GetUIPath(UIName);
	}

    private void ShowScoreRecord(List<ScoreRoomInfo> scoreRoomList)
    {
        // Item callback: ScrollDynamicContent calls it to fill a row for position nIndex, and rows
        // may be reused across indices.
        m_dynaminContent.initItemView = delegate(int nIndex, Transform item)
        {
            if (nIndex<0||nIndex> scoreRoomList.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }
            var script = item.GetComponent<ScoreRoomItemView>();
            // Rows without the component get it added and their widgets bound once; reused rows
            // skip this step.
            if (script==null)
            {
                script=item.gameObject.AddComponent<ScoreRoomItemView>();
                script.BindWidgets();
            }
            // Reverses the order: with 3 rooms, index 0 shows element 2 and index 2 shows element
            // 0, so the list's last entry appears first.
            script.Room = scoreRoomList[scoreRoomList.Count-nIndex-1];
            script.InitView();
        };
        m_dynaminContent.Init(scoreRoomList.Count);

        // Resets the scroll to the top (normalized position 1) after a 0.1 s delay instead of
        // immediately.
        var s = DOTween.Sequence();
        s.AppendInterval(0.1f);
        s.OnComplete(()=>
        {
            var scrollRect=m_content.GetComponent<ScrollRect>();
            scrollRect.verticalNormalizedPosition=1;
        });

    }
    public override void Awake(GameObject go)
	{
		base.Awake(go);
		BindWidgets();
    }

    private void BindWidgets()
    {
        m_content = GoHelper.Get<Transform>(transform, "sv_handrecord");
        m_dynaminContent=GoHelper.Get<ScrollDynamicContent>(transform, "content_handrecord");
    }

    public override void Active()
    {
        base.Active();
        AppFacade.Instance.SendNotification("VIEW_ROOM_HISTORY_INIT_VIEW");
        PopupHelper.Popup(this,transform.Find("node_content"));
        // Data must be a List<ScoreRoomInfo>; any other type makes this cast throw
        // InvalidCastException.
        ShowScoreRecord((List<ScoreRoomInfo>)Data);
    }

	public override void Refresh()
	{
		base.Refresh();
	}

	public override void Hide()
	{
		// base.Hide is deferred into the fade's completion callback, so the view stays active
		// until the fade ends.
		PopupHelper.Fade(this, transform.Find("node_content"), () => {
			base.Hide ();
		});
	}
}
