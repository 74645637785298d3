/*
 * Drives the limited-time package popup. On init, it matches the package's selected product in the
 * store's fetched product list and in server config, merges their rewards into one sorted list,
 * and hands everything to MoonGirlView. The buy and update notifications pass through to
 * StoreProxy. After a successful purchase, it shows guides for the rewards and closes the view.
 * Every notification is ignored while the view is not active.
 */
using System;

public class MoonGirlMediator : Mediator
{
    public new const string NAME = "MoonGirlMediator";
    public MoonGirlMediator(MoonGirlView view): base(NAME, view)
    {
    }

    private MoonGirlView View
    {
        get { return (MoonGirlView)ViewComponent; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override System.Collections.Generic.IList<string> ListNotificationInterests()
    {
        System.Collections.Generic.IList<string> list = new System.Collections.Generic.List<string>();
        list.Add("VIEW_MOON_GIRL_INIT_VIEW");
        list.Add("VIEW_MOON_GIRL_GOTO_BUY");
        list.Add("VIEW_MOON_GIRL_UPDATE_INFO");
        list.Add("VIEW_MOON_GIRL_BUY_SUCCESS");
        return list;
    }

    override public void HandleNotification(INotification noti)
    {
        if (!this.View.isActive())
        {
            return;
        }

        string name = noti.Name;
        switch (name)
        {
            case "VIEW_MOON_GIRL_INIT_VIEW":
                OnInitView();
                break;
            case "VIEW_MOON_GIRL_GOTO_BUY":
                SendPurchaseStart(noti.Body as ProductCfgVo);
                break;
            case "VIEW_MOON_GIRL_UPDATE_INFO":
                SendPurchaseGet();
                break;
            case "VIEW_MOON_GIRL_BUY_SUCCESS":
                // Both guides read the rewards from the view, so this has to happen before Hide.
                GuideMgr.Instance.ShowRoleGuide(View.GetRewards());
                GuideMgr.Instance.ShowTreasureGuide(View.GetRewards());
                this.View.Hide();
                break;
            default:
                return;
        }
    }

    private void OnInitView()
    {
        StoreProxy proxy_store = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        // Nothing is drawn until the store's full product list has been fetched.
        if(proxy_store.PurchaseGetAllProducts != null)
        {
            PurchaseLimitTimePackage tlPackage = proxy_store.PurchaseGetAllProducts.limitedTimePackage;
            PurchaseGetProducts purchase = null;
            // The same selectedProductId is looked up twice: once among the fetched products for
            // the rewards, and once among the config products for show flags, gem amount and the
            // data passed to the view.
            foreach(var v in proxy_store.PurchaseGetAllProducts.list)
            {
                if(v.Value.id == tlPackage.selectedProductId)
                {
                    purchase = v.Value;
                    break;
                }
            }

            ProductCfgVo cfg = null;
            ServCfgProxy proxy_serv_cfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
            foreach (var v in proxy_serv_cfg.Cfg.Product.list)
            {
                if (v.Value.id == tlPackage.selectedProductId)
                {
                    cfg = v.Value;
                    break;
                }
            }

            System.Collections.Generic.List<RewardSaleVo> rewardSaleVoList = new System.Collections.Generic.List<RewardSaleVo>();
            foreach(var v in purchase.reward)
            {
                foreach(var v1 in cfg.reward)
                {
                    // Each fetched reward takes the show flag from the first config reward with
                    // the same type id. Rewards with no match keep their own flag and are still
                    // added.
                    if(v.typeId == v1.type_id)
                    {
                        v.show = v1.show;
                        break;
                    }
                }
                rewardSaleVoList.Add(v);
            }

            // A product's gem amount is added as an extra currency entry, and only when it is
            // positive.
            if(cfg.gem > 0)
            {
                rewardSaleVoList.Add(new RewardSaleVo("currency", 2, cfg.gem));
            }

            // Currency entries sort ahead of everything else because other types get 100000 added
            // to their id. A currency entry with id 2 ranks as 2, and an item with id 5 ranks as
            // 100005, so the currency comes first.
            System.Comparison<RewardSaleVo> comparison2 = delegate (RewardSaleVo lhm, RewardSaleVo rhm)
            {
                int lid = lhm.typeId;
                if (lhm.type != "currency")
                {
                    lid += 100000;
                }
                
                int rid = rhm.typeId;
                if (rhm.type != "currency")
                {
                    rid += 100000;
                }
                return lid - rid;
            };

            rewardSaleVoList.Sort(comparison2);



            View.InitView(cfg, tlPackage, rewardSaleVoList);

        }
    }

    private void SendPurchaseStart(ProductCfgVo vo)
    {
        StoreProxy proxy_store = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        // The purchase is started as a Sale type with the product config sent by the view.
        proxy_store.SendPurchaseStart(enPurchaseSType.Sale, vo);
    }

    public void SendPurchaseGet() {
        StoreProxy proxy_store = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        proxy_store.SendPurchaseGet();
    }
}
