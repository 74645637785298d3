/*
 * Connects the compound view to the item data, and acts only while the view is active.
 * Initialising copies ItemProxy's items into the view and clears the slots. Redrawing rebuilds the
 * grid from the view's working list, so placed items drop out of it. A compound result shows a
 * success or failure effect for 1.5 seconds, then reloads the bag and shows either the rewards or
 * a failure tip.
 */
using System.Collections.Generic;
using DG.Tweening;

public class CompoundMediator : Mediator, IMediator
{
    public const string NAME = "CompoundMediator";

    public CompoundMediator(CompoundView view) : base(NAME, view)
    {
    }

    private CompoundView View
    {
        get { return ViewComponent as CompoundView; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("VIEW_COMPOUND_INIT_VIEW");
        list.Add("VIEW_COMPOUND_UPDATE_BAG");
        list.Add("VIEW_COMPOUND_RES");
        return list;
    }

    public override void HandleNotification(INotification noti)
    {
        // Notifications that arrive while the view is inactive are dropped, not queued.
        if (!View.isActive())
            return;

        switch (noti.Name)
        {
            case "VIEW_COMPOUND_INIT_VIEW":
                OnInitView();
                break;
            case "VIEW_COMPOUND_UPDATE_BAG":
                ShowItem();
                break;
            case "VIEW_COMPOUND_RES":
                CompoundRes(noti.Body);
                break;
        }
    }
     
    /// <summary>
    /// Count and rarity come in as arguments so that a non-stackable entry can be split into single
    /// cells.
    /// </summary>
    BagItemData CreateBagItemData(BagItemVo vo, int num, int rarity)
    {
        BagItemData itemData = new BagItemData();
        itemData.typeId = vo.typeId;
        itemData.num = num;
        itemData.rarity = (enQuality)rarity;
        itemData.createDateline = vo.createDateline;
        itemData.useDateline = vo.useDateline;
        itemData.endDateline = vo.endDateline;
        return itemData;
    }
     

    /// <summary>
    /// Rounds up to whole pages of four. For example, 9 items give 2 with remainder 1, so 3 pages,
    /// and 0 items give 0 pages.
    /// </summary>
    int getPages(int itemCount)
    {
        int pages = 0;
        if (itemCount > 0)
        {
            pages = itemCount / 4;
            if (itemCount % 4 != 0) pages++;//余数存在
        }
        return pages;
    }

    void OnInitView()
    {
        ItemProxy pro = AppFacade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy;
        List<BagItemVo> bagItems = pro.GetItems();
        View.ResetSelectItems();
        View.SetBagItems(bagItems);
        ShowItem();
    }

    /// <summary>
    /// itemCount is the running cell index that AddBagItem uses to start a new page at every fourth
    /// cell.
    /// </summary>
    void ShowItem()
    {
        List<BagItemVo> bagItems = View.GetBagItems();
        int itemCount = 0;
        ServCfgProxy serCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        View.ClearItem();

        foreach (BagItemVo vo in bagItems)
        {
            ItemCfgVo itemCfg = serCfgProxy.GetItem(vo.typeId);
            if (vo.GetNum() <= 0 || itemCfg == null)
            {
                continue;
            }
            // A stackable entry takes one cell showing its full count. A non-stackable entry with
            // count 3 takes three cells that show 1 each.
            if (itemCfg.stackable)
            {
                BagItemData itemData = CreateBagItemData(vo, vo.GetNum(), itemCfg.rarity);
                View.AddBagItem(itemData, itemCount);//可堆叠的
                itemCount++;
            }
            else
            {
                int num = vo.GetNum();
                for (int i = 0; i < num; i++)
                {//不可堆叠的
                    BagItemData itemData = CreateBagItemData(vo, 1, itemCfg.rarity);
                    View.AddBagItem(itemData, itemCount);
                    itemCount++;
                }
            }
        }

        // Pads the grid to at least four pages: 9 cells make 3 pages, so one empty page follows.
        int pages = getPages(itemCount);
        for (int i = pages; i < 4; i++)
        {
            View.AddEmptyPage();
        }
    }

    void CompoundRes(object obj)
    {
        UserProxy proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        // A null body means failure; otherwise the body is cast to List<RewardVo>. The bag is
        // reloaded inside OnComplete, so only after the 1.5 second wait.
        if (obj == null)
        {
            proxy.SendMeImportantInfo();
            View.SetEffFailedActive(true);
            var seq = DOTween.Sequence();
            seq.AppendInterval(1.5f);
            seq.OnComplete(() =>
            {
                View.SetEffFailedActive(false);
                OnInitView();
                TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_compound_failed"), 0f);
            });
        }
        else
        {
            proxy.SendMeImportantInfo();
            View.SetEffSuccessActive(true);
            var seq = DOTween.Sequence();
            seq.AppendInterval(1.5f);
            seq.OnComplete(() =>
            {
                View.SetEffSuccessActive(false);
                OnInitView();
                SingletonMonoBehaviour<UIMgr>.Instance.Show<ObtainItemView>((List<RewardVo>)obj, false);
            });
        }
    }
}
