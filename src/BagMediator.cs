/*
 * Mediates between the bag view and the item, config and theme proxies in PureMVC. Bag
 * notifications are dropped while the view is inactive; otherwise they either redraw a tab or
 * forward an item-use request to the item proxy. A redraw clears the tab, adds one slot per stack
 * or per unit, highlights a selection and pads the tab with empty pages.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class BagMediator : Mediator, IMediator
{
    /// <summary>
    /// Registration key handed to the base mediator.
    /// </summary>
    public const string NAME = "BagMediator";

    public BagMediator(BagView view) : base(NAME, view)
    {
        Debug.Log("------ BagMediator");
    }

    /// <summary>
    /// Casts whatever component the constructor received, so it must be a BagView.
    /// </summary>
    private BagView View
    {
        get { return (BagView) ViewComponent; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
        Debug.Log("------ OnRegister");
    }

    /// <summary>
    /// HandleNotification acts only on these names.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        Debug.Log("------ ListNotificationInterests");
        IList<string> list = new List<string>();
        list.Add("ui_bag_view_tag");
        list.Add("ui_bag_view_open_box_ui");
        list.Add("ui_bag_view_on_use_item");
        list.Add("ui_bag_view_currency");
        list.Add("bag_view_cur_scene_update");
        
        list.Add("ui_bag_view_init");
        return list;
    }

    public override void HandleNotification(INotification noti)
    {
        // Notifications that arrive while the view is hidden are lost. The tab is only rebuilt by
        // a later notification.
        if (!View.isActive())
        {
            return;
        }
        Debug.Log("------ BagMediator::HandleNotification");
        switch (noti.Name)
        {
            // Init also requests coin generation. Both init and currency redraw the tab last
            // stored in m_bagTab.
            case "ui_bag_view_init":
                AppFacade.Instance.SendNotification("VIEW_INIT_COIN_GEN");
                ShowItem(View.m_bagTab);
                break;
            case "ui_bag_view_currency":
                ShowItem(View.m_bagTab);
                break;
            case "ui_bag_view_tag":
                // The body must be an enBagTab, or the cast throws.
                ShowItem((enBagTab) noti.Body);
                break;
            case "ui_bag_view_open_box_ui":
                BagItemData box = (BagItemData) noti.Body;
                OnUseItem(box.typeId, box.num);
                break;
            case "ui_bag_view_on_use_item":
                // The body must be a boxed KeyValuePair of type id and count.
                KeyValuePair<string, int> pair = (KeyValuePair<string, int>)noti.Body;
                OnUseItem(pair.Key, pair.Value);
                break;
            case "bag_view_cur_scene_update":
                UpdateCurScene();
                break;
        }
    }

    public void ShowItem(enBagTab tab)
    {
        // Stored before drawing so later init and currency refreshes redraw this same tab.
        View.m_bagTab = tab;
        ItemProxy item = AppFacade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy;
        List<BagItemVo> items = item.GetItems();
        int itemCount = 0;

        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;

        View.clearItem(tab);

        UnityEngine.UI.Image selectImage = null;
        BagItemData selectBagItemData = null;
        foreach (var t in items)
        {
            ItemCfgVo itemCfg = servCfgProxy.GetItem(t.typeId);
            // Skips items with no units, no config entry, or a type outside the tab.
            if (t.GetNum() <= 0 || itemCfg == null || !IsCurBagTab(tab, itemCfg.type))
            {
                continue;
            }

            // Stackable items fill one slot with the full count. Others get one slot per unit, so
            // a count of 3 makes three slots with num 1.
            if (itemCfg.stackable)
            {
                BagItemData bagItemData = CreateBagItemData(t, t.GetNum(), itemCfg.rarity);
                UnityEngine.UI.Image selectImageTmp = View.addBagItem(bagItemData, tab, itemCount);
                // The first slot is the default selection. Any later slot whose typeId equals
                // CurSelectItem replaces it, so the last match wins.
                if (selectImage == null || View.CurSelectItem == t.typeId)
                {
                    selectImage = selectImageTmp;
                    selectBagItemData = bagItemData;
                }
                itemCount++;
            }
            else
            {
                int num = t.GetNum();
                for (int i = 0; i < num; i++)
                {
                    BagItemData bagItemData = CreateBagItemData(t, 1, itemCfg.rarity);
                    UnityEngine.UI.Image selectImageTmp = View.addBagItem(bagItemData, tab, itemCount);
                    if (selectImage == null || View.CurSelectItem == t.typeId)
                    {
                        selectImage = selectImageTmp;
                        selectBagItemData = bagItemData;
                    }
                    itemCount++;
                }
            }

        }

        View.showImageChoice(selectImage);
        View.ShowItemDetail(selectBagItemData);
        // Pads the tab to at least four pages. For example, 7 items make 2 pages, so 2 empty pages
        // are added; 20 or more items add none.
        int curPages = getPages(itemCount);
        for (int i = curPages; i < 4; i++)
        {
            View.addEmptyPage(tab);
        }
    }

    /// <summary>
    /// All accepts every type, Box only "box" and Func only "function". Any other tab value accepts
    /// all types.
    /// </summary>
    private bool IsCurBagTab(enBagTab tab, string itemType)
    {
        switch (tab)
        {
            case enBagTab.All:
                return true;
            case enBagTab.Box:
                if (itemType != "box")
                {
                    return false;
                }
                break;
            case enBagTab.Func:
                if (itemType != "function")
                {
                    return false;
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// The count is passed in separately so non-stackable slots can carry 1 while the dates come
    /// from the stack.
    /// </summary>
    private BagItemData CreateBagItemData(BagItemVo vo, int num, int rarity)
    {
        BagItemData bagData = new BagItemData();
        bagData.typeId = vo.typeId;
        bagData.num = num;
        bagData.rarity = (enQuality)rarity;
        bagData.createDateline = vo.createDateline;
        bagData.useDateline = vo.useDateline;
        bagData.endDateline = vo.endDateline;
        return bagData;
    }

    /// <summary>
    /// Rounds up at five slots per page: 0 gives 0, 5 gives 1, 6 gives 2.
    /// </summary>
    private int getPages(int itemCount)
    {
        int pages = 0;
        if (itemCount > 0)
        {
            pages = itemCount / 5;
            if (itemCount % 5 != 0)
            {
                pages += 1;
            }
        }
        return pages;
    }

    /// <summary>
    /// Forwards the type id and count unchanged to the item proxy.
    /// </summary>
    public void OnUseItem(string typeId, int num)
    {
        ItemProxy item = AppFacade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy;
        item.SendItemUse(typeId, num);
    }

    private void UpdateCurScene()
    {
        ThemeProxy proxy = AppFacade.Instance.RetrieveProxy(ThemeProxy.NAME) as ThemeProxy;
        int curThemeId = proxy.GetCurTheme();
    }
}
