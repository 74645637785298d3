/*
 * Shows a popup with up to three purchase options for the role template passed in Data. Awake
 * binds the close button and the slots item_days_1 to item_days_3. Active calls ShowInfo, which
 * hides every slot and then fills one slot in order for each template entry sold in the store,
 * showing its duration, price and currency icon. Each buy button closes the popup, then checks the
 * player's coin or gem balance: a shortfall opens a coin or gem prompt, otherwise RoleProxy is
 * asked to buy. The two commands register and remove the RoleMediator.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RoleBuyView : UIView
{

    /// <summary>
    /// ShowInfo fills these slots in order, one per store entry.
    /// </summary>
    Transform[] m_itemDay = new Transform[3];

    public RoleBuyView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_RoleBuy";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    //主界面显示
    private void ShowInfo()
    {
        // Hides every slot first so slots from an earlier template do not linger.
        foreach (Transform item in m_itemDay)
        {
            item.gameObject.SetActive(false);
        }

        RoleTemplateVo roleCfg = (RoleTemplateVo)Data;

        //服务器获取发放奖品配置
        ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var roleServCfg = servProxy.Cfg.role;

        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        RoleProxy proxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;

        int nCount = 0;

        // Only entries with a "store" source take a slot, and nCount advances only for them;
        // entries [store, no source, store] fill slots 1 and 2.
        foreach (var item in roleCfg.template)
        {
            if (item.source == null)
            {
                continue;
            }

            if (item.source.type != "store")
            {
                continue;
            }

            Transform trans = m_itemDay[nCount];
            trans.gameObject.SetActive(true);

            var txtDay = GoHelper.Get<TMPro.TextMeshProUGUI>(trans, "txt_days_1");
            var btnBuy = GoHelper.Get<TButton>(trans, "btn_buy");
            var imgIcon = GoHelper.Get<Image>(trans, "img_coin");

            // Falls back to the gem image node when the slot has no coin image.
            if (imgIcon == null)
            {
                imgIcon = GoHelper.Get<Image>(trans, "img_gem");
            }

            var txtNum = GoHelper.Get<TMPro.TextMeshProUGUI>(trans, "txt_coin_num");

            var storeId = item.source.roleStoreId;
            // 0 means coins and 1 means gems; any currency type other than "gem" is treated as
            // coins.
            var costType = 0;
            var cost = item.source.price.currency_quantity;
            UIHelper.SetText(txtDay, TimeHelper.GetTimeStr(item.expire, null));
            UIHelper.SetText(txtNum, StringHelper.GetCoinString((long)cost));

            if (item.source.price.currency_type == "gem")
            {
                costType = 1;
                imgIcon.sprite = AtlasUtil.GetItemIcon("icon_gem_1");
            }
            else
            {
                imgIcon.sprite = AtlasUtil.GetCommonImage("img_coin");
            }

            // ShowInfo runs on every Active, so old listeners are removed before adding a new one,
            // which stops purchases from stacking.
            btnBuy.onClick.RemoveAllListeners();

            btnBuy.onClick.AddListener(() =>
            {
                Hide();
                // Coin shortfall, for example a cost of 500 with 300 coins: CoinLessView gets the
                // cost and an action that sends the same purchase request.
                if (costType == 0 && userProxy.UserInfo.coin < cost)
                {
                    System.Action goAction = () =>
                    {
                        proxy.RoleBuyReq(storeId);
                    };
                    UIMgr ui = SingletonMonoBehaviour<UIMgr>.Instance;
                    ui.Show<CoinLessView>(new CoinFill((long)cost, goAction));
                }
                else if (costType == 1 && userProxy.UserInfo.gem < cost)
                {
                    // Gem shortfall: the message box's left button does nothing, and the right
                    // button opens the store's purchase tab.
                    MessageBoxCallback callback = new MessageBoxCallback();
                    callback.content = I18nCfg.GetI18nWithLang("txt_tips_gem_not_enough_goto_bug");
                    callback.leftBtnCb = () =>
                    {
                    };
                    callback.rightBtnCb = () =>
                    {
                        Hide();
                        UIMgr uiMgr = SingletonMonoBehaviour<UIMgr>.Instance;
                        uiMgr.Show<StoreView>(enStoreTab.Purchase);
                    };
                    UIMgr ui = SingletonMonoBehaviour<UIMgr>.Instance;
                    ui.Show<MessageBoxView>(callback);
                }
                else
                {
                    // The balance covers the price, so the purchase request is sent directly.
                    proxy.RoleBuyReq(storeId);
                }
            });

            nCount++;
        }//end foreach
    }

    //初始化条目
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        BindWidgets();
    }

    private void BindWidgets()
    {
        var btnClose = GoHelper.Get<TButton>(transform, "btn_close");
        btnClose.onClick.AddListener(() =>
        {
            Hide();
        });
        for (int i = 0; i < 3; i++)
        {
            // Binds slots item_days_1 to item_days_3 by name.
            m_itemDay[i] = GoHelper.Get<Transform>(transform, "item_days_" + (i + 1));
        }
    }

    public override void Active()
    {
        base.Active();
        ShowInfo();
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    //隐藏
    public override void Hide()
    {
        base.Hide();
    }
}

public class RoleCommand : SimpleCommand
{
    /// <summary>
    /// Casts the notification body to RoleView and registers a RoleMediator around it.
    /// </summary>
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->RoleViewCommand.Execute()");
        var view = noti.Body as RoleView;
        AppFacade.Instance.RegisterMediator(new RoleMediator(view));
    }
}
//----------------销毁界面
public class RoleDestoryCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        // Removes the mediator registered under the name "RoleMediator".
        AppFacade.Instance.RemoveMediator("RoleMediator");
    }
}
