/*
 * A popup window that lists store activities as pages of up to four entries inside a scroll view.
 * The constructor registers StoreActivityViewCommand, Awake passes the view to it and hides the
 * page and item templates, and Active plays the popup animation and raises
 * "view_store_activity_init". OnInitView builds the pages from the activity list. Each rebuild
 * first destroys the previous pages through m_itemList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;


public class StoreActivityView : UIView
{
    private Image m_btnPrev;                //上一页
    private Image m_btnNext;                //下一页

    private Transform m_pageTemplate;                 // 页模板
    private Transform m_itemTemplate;                 // 项模板
    private ScrollRect m_scrollRect;                  // 滚动窗口
    /// <summary>
    /// Entries per page; CreateItem starts a new page once this many items are placed.
    /// </summary>
    int m_pageCapacity = 4;                     // 页容量

    // 筛选项列表
    List<Transform> m_itemList = new List<Transform>();

    public StoreActivityView() : base(global::UIType.Normal, global::UIMode.DoNothing, global::UICollider.Normal)
    {
        UIName = "UIStoreActivity";
        UIPath = PathUtil.GetUIPath(UIName);
        AppFacade.Instance.RegisterCommand("command_store_activity", typeof(StoreActivityViewCommand));
    }

    public void OnInitView(List<StoreActivityInfo> filters)
    {
        CreateItem(filters);

        // The arrows are only switched on here, for four or more activities; Awake hides them.
        if (filters.Count >= 4)
        {
            m_btnPrev.gameObject.SetActive(true);
            m_btnNext.gameObject.SetActive(true);
        }
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);

        AppFacade.Instance.SendNotification("command_store_activity", this);

        m_scrollRect = GoHelper.Get<ScrollRect>(base.transform, "scroll_rect");
        m_pageTemplate = GoHelper.Get<Transform>(m_scrollRect.transform, "page");
        m_itemTemplate = GoHelper.Get<Transform>(m_pageTemplate, "item");

        // The templates stay hidden so that only their active clones are visible.
        m_pageTemplate.gameObject.SetActive(false);
        m_itemTemplate.gameObject.SetActive(false);

        m_btnPrev = GoHelper.Get<Image>(base.transform, "img_arrL");
        m_btnNext = GoHelper.Get<Image>(base.transform, "img_arrR");
        m_btnPrev.gameObject.SetActive(false);
        m_btnNext.gameObject.SetActive(false);
    }

    public override void Active()
    {
        base.Active();
        PopupHelper.Popup(this, transform.Find("pan_content"));
        AppFacade.Instance.SendNotification("view_store_activity_init");
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        // The base hide runs only after the fade on pan_content finishes.
        PopupHelper.Fade(this, transform.Find("pan_content"), () =>
        {
            base.Hide();
        });
    }

    public void ClearAllItem()
    {
        // Only pages are tracked; the items are their children and are destroyed with them.
        foreach (var item in m_itemList)
        {
            item.SetParent(null);
            Destroy(item.gameObject);
        }

        m_itemList.Clear();
    }

    public void CreateItem(List<StoreActivityInfo> list)
    {
        Debug.Log("活动数量:" + list.Count);
        ClearAllItem();

        // capacity counts items on the current page; count tallies pages.
        int capacity = 0;
        int count = 0;
        Transform pageTemplate = null;
        foreach (var info in list)
        {
            // The first page centres its grid and every later page aligns left, so six activities
            // give a first page of four centred entries and a second page of two left-aligned
            // entries.
            if (pageTemplate == null)
            {
                pageTemplate = UnityEngine.GameObject.Instantiate<Transform>(m_pageTemplate);
                pageTemplate.SetParent(m_pageTemplate.parent);
                pageTemplate.gameObject.SetActive(true);
                pageTemplate.localScale = Vector3.one;
                pageTemplate.localPosition = Vector3.zero;

                capacity = 0;
                count++;
                m_itemList.Add(pageTemplate);

                GridLayoutGroup grid = pageTemplate.GetComponent<GridLayoutGroup>();
                grid.childAlignment = TextAnchor.MiddleCenter;
            }

            if (capacity >= m_pageCapacity)
            {
                capacity = 0;
                pageTemplate = UnityEngine.GameObject.Instantiate<Transform>(m_pageTemplate);
                pageTemplate.SetParent(m_pageTemplate.parent);
                pageTemplate.gameObject.SetActive(true);
                pageTemplate.localScale = Vector3.one;
                pageTemplate.localPosition = Vector3.zero;

                count++;
                m_itemList.Add(pageTemplate);

                GridLayoutGroup grid = pageTemplate.GetComponent<GridLayoutGroup>();
                grid.childAlignment = TextAnchor.MiddleLeft;
            }

            CreateItem(pageTemplate, info.bg, info.title);

            capacity++;
        }

    }

    /// <summary>
    /// Clones the item template, sets its banner from the activity-mini atlas and its text from
    /// title, then places it on the given page at unit scale and the page origin.
    /// </summary>
    private void CreateItem(Transform page, string icon, LanguageVo title)
    {
        Debug.LogFormat("活动信息 icon:{0}, title:{1}", icon, title);
        Transform trans = UnityEngine.GameObject.Instantiate<Transform>(m_itemTemplate);

        Image bg = GoHelper.Get<Image>(trans, "img_banner");
        bg.sprite = AtlasUtil.GetActivityMini(icon);

        Text desc = GoHelper.Get<Text>(trans, "txt_desc");
        UIHelper.SetText(desc, title);

        trans.gameObject.SetActive(true);
        trans.SetParent(page);
        trans.localScale = Vector3.one;
        trans.localPosition = Vector3.zero;
    }

    /// <summary>
    /// An alternative builder that loads the item_store_activity prefab and lets
    /// StoreActivityItemView fill it from the activity.
    /// </summary>
    void CreatePageItem(Transform itemList, StoreActivityInfo filter)
    {
        GameObject itemView = PathUtil.GetUIGo("item_store_activity");
        itemView.transform.SetParent(itemList);
        itemView.transform.localScale = Vector3.one;

        StoreActivityItemView itemComponent = itemView.AddComponent<StoreActivityItemView>();
        itemComponent.SetData(filter);
    }
}
