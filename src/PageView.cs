using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Turns a horizontal ScrollRect on the same node into pages, one per child of its content (the
/// scroll view's Viewport/Content). A swipe moves one page in its direction and reports (page
/// count, current page) through OnPageChanged; MoveToPage moves without reporting.
/// </summary>
public class PageView : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public Action<int, int> OnPageChanged;

    private int m_curIndex;
    private float m_beginX;

    private ScrollRect ScrollRect
    {
        get { return GetComponent<ScrollRect>(); }
    }

    private int PageCount
    {
        get
        {
            Transform content = transform.Find("Viewport/Content");
            return content == null ? 0 : content.childCount;
        }
    }

    public void MoveToPage(int index)
    {
        int count = PageCount;
        m_curIndex = Mathf.Max(0, Mathf.Min(index, count - 1));
        ScrollRect.horizontalNormalizedPosition = count > 1 ? (float)m_curIndex / (count - 1) : 0f;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_beginX = eventData.position.x;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        float dx = eventData.position.x - m_beginX;
        if (dx == 0f)
        {
            return;
        }
        // A swipe to the left shows the next page.
        MoveToPage(dx < 0f ? m_curIndex + 1 : m_curIndex - 1);
        if (OnPageChanged != null)
        {
            OnPageChanged(PageCount, m_curIndex);
        }
    }
}
