/*
 * Keeps a scrolling list cheap by creating item objects only for a window of viewCount lines at
 * the current scroll position, recycling the rest through a pool. Init sizes the content for all
 * data, subscribes to the ScrollRect, destroys any existing items and builds the first window.
 * Afterwards each scroll event works out the first visible line and, when it changes, hides items
 * that left the window and fills in those that entered. Each item is placed by its data index and
 * filled through initItemView, which must be set before Init for the first window to be filled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 动态创建gameobject脚本
/// </summary>
[DisallowMultipleComponent]
public class ScrollDynamicContent : MonoBehaviour
{

    /// ------------------------  public  ----------------------------
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }
    public delegate void InitItemView(int nIndex, Transform item);
    public delegate void InitView();
    /// <summary>
    /// A line is a row in Vertical layout and a column in Horizontal layout; maxPerLine cells share
    /// one line.
    /// </summary>
    [Range(1, 50)]
    public int maxPerLine = 1;     //每一行/列显示几个
    public float cellWidth = 200;
    public float cellHeight = 200;
    public ScrollDynamicContent.InitItemView initItemView;
    public Arrangement arrangement;
    [Range(0f, 50f)]
    public float cellWidthSpace;       //每个item水平空格
    [Range(0f, 50f)]
    public float cellHeightSpace;      //每个item垂直空格
    /// <summary>
    /// viewCount counts lines, not items: the live window holds up to viewCount * maxPerLine items.
    /// </summary>
    [Range(0, 50)]
    public int viewCount = 5;    //显示item数量（可优化）
    public int testItem;
    public ScrollRect scrollRect;
    public RectTransform content;
    public GameObject goItemPrefab;
    public string ItemName;
    /// ------------------------  public  ----------------------------



    private int dataCount;         //item数据数量
    private int startDataIndex;    // 数据从哪里开始
    private int endDataIndex;      // 数据到哪里结束
    /// <summary>
    /// Starts at -1 so it differs from any real line index; Init with isInvite clamps it to 0 when
    /// no window was built yet.
    /// </summary>
    private int curScrollPerLineIndex = -1;    //当前显示第几行/列

    private Dictionary<int, Transform> listItem = new Dictionary<int, Transform>();    //当前活动的item列表
    private Queue<Transform> unUseItem = new Queue<Transform>();             //不活动的item列表
    void Awake()
    {
        if (testItem > 0)
        {
            Init(testItem);
        }
    }

    /// <summary>
    /// init
    /// </summary>
    public void Init(int dataCount = 0, bool isInvite = false)
    {
        if (goItemPrefab == null && ItemName != string.Empty)
        {
            Debug.LogError("异常:请检测<" + this.gameObject.name + ">对象上UIWarpContent对应ScrollRect、Content、GoItemPrefab 是否存在值...." + scrollRect + " _" + content + "_" + goItemPrefab);
            return;
        }
        if (goItemPrefab != null)
        {
            goItemPrefab.gameObject.SetActive(false);
        }
        if (scrollRect == null || content == null || goItemPrefab == null)
        {
            Debug.LogError("异常:请检测<" + this.gameObject.name + ">对象上UIWarpContent对应ScrollRect、Content、GoItemPrefab 是否存在值...." + scrollRect + " _" + content + "_" + goItemPrefab);
            return;
        }
        if (dataCount < 0)
        {
            return;
        }

        // setDataCount resizes the content only when the count changed, so calling Init again with
        // the same count keeps the current size.
        setDataCount(dataCount);
        scrollRect.onValueChanged.RemoveAllListeners();
        scrollRect.onValueChanged.AddListener(this.onValueChanged); // 当UI滑动时，动态设置需要show的items
        // Both pooled and live items are destroyed, so every Init builds its items fresh from the
        // prefab and initItemView.
        while (unUseItem.Count > 0)
        {
            Transform trans = unUseItem.Dequeue();
            trans.parent = null;
            Destroy(trans.gameObject);
        }
        foreach (KeyValuePair<int, Transform> kvp in listItem)
        {
            Transform trans = kvp.Value;
            trans.parent = null;
            Destroy(trans.gameObject);
        }
        listItem.Clear();

        // isInvite keeps the scroll position and rebuilds the window at the last line index;
        // otherwise the view jumps to the start, the left edge for Horizontal or the top for
        // Vertical, where normalized position 1 is the top.
        if (!isInvite)
        {
            switch (this.arrangement)
            {
                case Arrangement.Horizontal:
                    this.scrollRect.horizontalNormalizedPosition = 0;
                    break;
                case Arrangement.Vertical:
                    this.scrollRect.verticalNormalizedPosition = 1;
                    break;
                default:
                    break;
            }
        }

        this.setUpdateRectItem(isInvite ? Mathf.Max(this.curScrollPerLineIndex, 0) : 0);
    }

    /// <summary>
    /// 设置dataCount
    /// </summary>
    /// <param name="count"></param>
    void setDataCount(int count)
    {
        if (this.dataCount == count)
        {
            return;
        }
        this.dataCount = count;
        this.setUpdateContentSize();
    }

    /// <summary>
    /// Content滚动时触发事件
    /// </summary>
    void onValueChanged(Vector2 vt2)
    {
        int currentPerLineIndex = this.getCurScrollPerLineIndex();
        // Scroll events arrive on every movement, but the window is rebuilt only when the first
        // visible line changes.
        if (currentPerLineIndex == this.curScrollPerLineIndex)
        {
            return;
        }
        this.setUpdateRectItem(currentPerLineIndex);
    }

    /// <summary>
    /// 根据第几行更新
    /// </summary>
    /// <param name="scrollPerLineIndex"></param>
    void setUpdateRectItem(int scrollPerLineIndex)
    {
        if (scrollPerLineIndex < 0)
        {
            return;
        }
        curScrollPerLineIndex = scrollPerLineIndex;
        startDataIndex = this.curScrollPerLineIndex * this.maxPerLine;
        endDataIndex = (this.curScrollPerLineIndex + this.viewCount) * this.maxPerLine;

        // Keys are copied first because removing from listItem while enumerating it would throw.
        List<int> listItemDataIndex = new List<int>(listItem.Keys);
        

        //删除Item
        foreach (int key in listItemDataIndex)
        {
            if (key < startDataIndex || key >= endDataIndex)
            {
                Transform trans = listItem[key];
                listItem.Remove(key);
                // Pooled items are hidden, not moved. They are placed again only when reused.
                trans.gameObject.SetActive(false);
                unUseItem.Enqueue(trans);
            }
        }

        for (int i = startDataIndex; i < endDataIndex; i++)
        {
            // Indices past dataCount are skipped, so the last window can hold fewer items.
            if (i < dataCount)
            {
                if (!listItem.ContainsKey(i))
                {
                    createItem(i);
                }
            }

        }
    }

    /// <summary>
    /// 计算dataIndex所创建的位置
    /// </summary>
    public Vector3 getLocalPositionByIndex(int index)
    {
        float x = 0f;
        float y = 0f;
        float z = 0f;
        switch (this.arrangement)
        {
            case Arrangement.Horizontal:
                // index / maxPerLine is integer division and gives the line; index % maxPerLine
                // gives the slot inside that line.
                x = index / this.maxPerLine * (this.cellWidth + cellWidthSpace);
                y = -(index % this.maxPerLine * (this.cellHeight + cellHeightSpace));
                break;
            case Arrangement.Vertical:
                x = index % this.maxPerLine * (this.cellWidth + cellWidthSpace);
                y = -(index / this.maxPerLine * (this.cellHeight + cellHeightSpace)) - 0.5f * cellHeight;
                break;
        }
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// 创建item
    /// </summary>
    /// <param name="dataIndex"></param>
    void createItem(int dataIndex)
    {
        Transform child = null;
        // A pooled item keeps its old name, position and content, so all of them are set again
        // below before it is stored.
        if (unUseItem.Count > 0)
        {
            child = unUseItem.Dequeue();
            child.gameObject.SetActive(true);
        }
        else
        {
            if (this.goItemPrefab == null || this.content == null)
            {
                Debug.LogError("异常。UIWarpContent.cs addChild(goPrefab = null  || parent = null)");
                return;
            }
            GameObject go = GameObject.Instantiate(goItemPrefab);
            go.layer = content.gameObject.layer;
            go.transform.SetParent(content, false);                //一定要设置父节点
            go.SetActive(true);
            go.transform.localScale = Vector3.one;
            child = go.transform;
        }
        if (initItemView != null)
        {
            initItemView(dataIndex, child);
        }
        child.name = string.Format("item_{0}", dataIndex);
        child.transform.localPosition = this.getLocalPositionByIndex(dataIndex);

        // setUpdateRectItem calls this only for indices not already live, since Dictionary.Add
        // throws on a duplicate key.
        listItem.Add(dataIndex, child);
    }

    /// <summary>
    /// 获得第几行item
    /// </summary>
    /// <returns></returns>
    int getCurScrollPerLineIndex()
    {
        ScrollRect scrollRect = this.scrollRect;
        int totalLineCount = Mathf.CeilToInt(dataCount / (float)this.maxPerLine);
        switch (this.arrangement)
        {
            case Arrangement.Horizontal:
                // Horizontal reads the content offset directly: each cellWidth + cellWidthSpace of
                // scrolling advances one column.
                return Mathf.FloorToInt(Mathf.Abs(this.content.anchoredPosition.x) / (this.cellWidth + cellWidthSpace));
            case Arrangement.Vertical:
                float horizontal = 1 - Mathf.Max(Mathf.Min(scrollRect.verticalNormalizedPosition, 1), 0);
                return Mathf.Max((int)(horizontal * (totalLineCount - viewCount + 1)), 0);
            default:
                return 0;
        }
    }

    /// <summary>
    /// 设置content大小
    /// </summary>
    void setUpdateContentSize()
    {
        // Example: 7 items, maxPerLine 3, cellHeight 200 and spacing 10 give 3 lines and a
        // Vertical height of 600 + 20 = 620; only the scrolling axis is changed.
        int lineCount = Mathf.CeilToInt(this.dataCount / (float)this.maxPerLine);
        switch (this.arrangement)
        {
            case Arrangement.Horizontal:
                this.content.sizeDelta = new Vector2(this.cellWidth * lineCount + this.cellWidthSpace * (lineCount - 1), this.content.sizeDelta.y);
                break;
            case Arrangement.Vertical:
                this.content.sizeDelta = new Vector2(this.content.sizeDelta.x, this.cellHeight * lineCount + this.cellHeightSpace * (lineCount - 1));
                break;
            default:
                break;
        }
    }


    void OnDestroy()
    {
        // Only references are dropped here; this method destroys no item objects.
        this.scrollRect = null;
        this.content = null;
        this.goItemPrefab = null;
        this.listItem.Clear();
        this.unUseItem.Clear();
        this.listItem = null;
        this.unUseItem = null;
    }
}
