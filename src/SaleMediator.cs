/*
 * Mediator between SaleView and the store data. The view sends VIEW_SALE_INIT_VIEW when it
 * activates. The mediator then builds the reward list for the limited-time package from StoreProxy
 * and ServCfgProxy and passes it to View.InitView. Buy requests go to
 * StoreProxy.SendPurchaseStart, and an expired countdown triggers SendPurchaseGet. A buy success
 * shows the role and treasure guides for the view's rewards, then hides the view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Hall;

public class SaleMediator : Mediator
{
    public new const string NAME = "SaleMediator";
    
    public SaleMediator(SaleView view) : base(NAME, view)
    {
    }

    private SaleView View
    {
        get { return (SaleView) ViewComponent; }
    }
    
    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> vList = new List<string>();
        vList.Add(NotiConst.VIEW_SALE_INIT_VIEW);
        vList.Add(NotiConst.VIEW_SALE_GOTO_BUY);
        vList.Add(NotiConst.VIEW_SALE_UPDATE_INFO);
        vList.Add(NotiConst.VIEW_SALE_BUY_SUCCESS);
        return vList;
    }
    
    public override void HandleNotification(INotification noti)
    {
        // Every notification is dropped while the view is inactive, so the view must already be
        // active when it sends init.
        if (!View.isActive())return;
        switch (noti.Name)
        {
            case NotiConst.VIEW_SALE_INIT_VIEW:
            {
                OnInitView();
            }
                break;
            case NotiConst.VIEW_SALE_GOTO_BUY:
            {
                SendPurchaseStart(noti.Body as ProductCfgVo);
            }
                break;
            case NotiConst.VIEW_SALE_UPDATE_INFO:
            {
                SendPurchaseGet();
            }
                break;
            case NotiConst.VIEW_SALE_BUY_SUCCESS:
            {
                GuideMgr.Instance.ShowRoleGuide(View.GetRewards());
                GuideMgr.Instance.ShowTreasureGuide(View.GetRewards());
                View.Hide();
            }
                break;
        }
    }

    private void OnInitView()
    {
        StoreProxy proxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        // Nothing is built until the store has loaded its product list.
        if (proxy.PurchaseGetAllProducts != null)
        {
            PurchaseLimitTimePackage package = proxy.PurchaseGetAllProducts.limitedTimePackage;
            PurchaseGetProducts purchaseGetProducts = null;
            // Takes the first purchase entry and the first product config whose id equals the
            // package's selectedProductId.
            foreach (var item in proxy.PurchaseGetAllProducts.list)
            {
                if (item.Value.id == package.selectedProductId)
                {
                    purchaseGetProducts = item.Value;
                    break;
                }
            }
            ProductCfgVo productCfgVo = null;
            ServCfgProxy cfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
            foreach (var item in cfgProxy.Cfg.Product.list)
            {
                if (item.Value.id == package.selectedProductId)
                {
                    productCfgVo = item.Value;
                    break;
                }
            }

            List<RewardSaleVo> rewards = new List<RewardSaleVo>();
            // Each purchase reward takes its show value from the first config reward with the same
            // type id; a reward with no match keeps its current show value.
            foreach (var vo_reward in purchaseGetProducts.reward)
            {
                foreach (var cfg_reward in productCfgVo.reward)
                {
                    if (vo_reward.typeId == cfg_reward.type_id)
                    {
                        vo_reward.show = cfg_reward.show;
                        break;
                    }
                }
                rewards.Add(vo_reward);
            }

            // Gems in the product config are added as an extra currency reward.
            if (productCfgVo.gem>0)
            {
                rewards.Add(new RewardSaleVo("currency", Currency.IGem, productCfgVo.gem));    
            }
            

            // Currency rewards sort first, each ranked by its typeId, while other types add 100000
            // to their typeId. For example, a currency with typeId 2 weighs 2 and a role with
            // typeId 5 weighs 100005, so the currency comes first.
            rewards.Sort((RewardSaleVo lhm, RewardSaleVo rhm) =>
            {
                int weightLhm = lhm.typeId;
                if (lhm.type != "currency")
                {
                    weightLhm += 100000;
                }

                int weightRhm = rhm.typeId;
                if (rhm.type != "currency")
                {
                    weightRhm += 100000;
                }
                return weightLhm - weightRhm;
            });
            
            View.InitView(productCfgVo,package,rewards);    
        }
        
    }

    private void SendPurchaseStart(ProductCfgVo vo)
    {
        StoreProxy proxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        proxy.SendPurchaseStart(enPurchaseSType.Sale,vo);
    }

    public void SendPurchaseGet()
    {
        StoreProxy proxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        proxy.SendPurchaseGet();
    }
}
