/*
 * Drives a small auto-play popup with a normal and a high-level AI button, whose checkmarks mirror
 * GameCacheData and whose clicks send start or stop auto-play notifications. High-level AI starts
 * directly when the player's table info carries the free right. Otherwise RobotHighConditionCheck
 * offers to use an owned item or to buy one from the store. On success it marks the right as
 * granted, enables the table's function button and starts auto-play. Show keeps the content
 * visible for four seconds per call, and Init must supply the CommonTableView before any use or
 * purchase completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Game;

public class RobotTipArea : MonoBehaviour
{
    /// <summary>
    /// Set only by Init; the item-use and purchase callbacks call SetFunctionBtn on it.
    /// </summary>
    private CommonTableView tableView;
    private Transform content;
    private Button robotNormalBtn;
    private Button robotHighBtn;
    private Transform robotNormalFlag;
    private Transform robotHighFlag;

    private Sequence m_seqDisappear;
    private Button bgMask;
    private void Awake()
    {
        gameObject.AddComponent<ScreenSafeAreaAdapter>();
        content = transform.Find("Content");

        TouchAreaHelper tah = content.GetComponent<TouchAreaHelper>();
        // The helper is only configured when it is added here; an existing one is kept as found.
        if(tah == null)
        {
            tah = content.gameObject.AddComponent<TouchAreaHelper>();
            tah.SetValue(content.gameObject);
        }

        robotNormalBtn = GoHelper.Get<TButton>(content, "normal");
        robotNormalFlag = robotNormalBtn.transform.Find("tog_normal/Checkmark");
        robotHighBtn = GoHelper.Get<TButton>(content, "high");
        robotHighFlag = robotHighBtn.transform.Find("tog_high/Checkmark");

        robotNormalBtn.onClick.AddListener(() =>
        {
            // The checkmark, set by RefreshUIRobotFlag, serves as the toggle state: unchecked
            // starts normal AI, checked sends stop without changing IsUseHighLevelAI.
            if (!robotNormalFlag.gameObject.activeSelf)
            {
                GameCacheData.IsUseHighLevelAI = false;
                AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_START_AUTO_PLAY);
            }
            else
            {
                AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_STOP_AUTO_PLAY);
            }
        });
        robotHighBtn.onClick.AddListener(() =>
        {
            SettingProxy proxySetting = (SettingProxy)AppFacade.Instance.RetrieveProxy(SettingProxy.NAME);
            CommonTableProxy proxyTable = (CommonTableProxy)AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME);
            if (!robotHighFlag.gameObject.activeSelf)
            {
                // 有免费权
                if (proxyTable.me.highLevelAiAuto)
                {
                    GameCacheData.IsUseHighLevelAI = true;
                    AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_START_AUTO_PLAY);
                }
                // 没免费权，检查下是否有道具或者可以直接买道具
                else
                {
                    RobotHighConditionCheck();
                }
            }
            else
            {
                GameCacheData.IsUseHighLevelAI = false;
                AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_STOP_AUTO_PLAY);
            }
        });

        // Content starts hidden until Show is called.
        Hide();
    }

    public void Init(CommonTableView tableView)
    {
        this.tableView = tableView;
    }

    public void RefreshUIRobotFlag()
    {
        // The normal mark needs auto-play on and high AI off, while the high mark follows
        // IsUseHighLevelAI alone, so both are never lit together.
        robotNormalFlag.gameObject.SetActive(GameCacheData.IsOpenAutoPlay && !GameCacheData.IsUseHighLevelAI);
        robotHighFlag.gameObject.SetActive(GameCacheData.IsUseHighLevelAI);
    }

    public void RobotHighConditionCheck()
    {
        CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        ItemProxy itemProxy = (ItemProxy)AppFacade.Instance.RetrieveProxy(ItemProxy.NAME);

        BagItemVo item = itemProxy.GetHighLevelAIAutoTool();
        // With no owned item the store entry is tried; if that is also missing the click has no
        // effect.
        if (item == null)
        {
            StoreProxy storeProxy = (StoreProxy)AppFacade.Instance.RetrieveProxy(StoreProxy.NAME);
            StoreCfgVo storeItem = storeProxy.GetHighLevelAIAutoTool();
            if (storeItem != null)
            {
                // 显示钱不够弹窗
                SingletonMonoBehaviour<UIMgr>.Instance.Close<StoreBatchView>();
                // Any open StoreBatchView is closed first, so the batch view opens with this store
                // entry.
                SingletonMonoBehaviour<UIMgr>.Instance.Show<StoreBatchView>(new StoreCfgAction(storeItem, () =>
                {
                    Sequence seqDisappear = DOTween.Sequence();
                    // After a 0.5-second wait the first reward of the store product is used as the
                    // item, so the product must list at least one reward.
                    seqDisappear.AppendInterval(0.5f);
                    seqDisappear.OnComplete(() =>
                    {
                        RewardCfgVo reward = storeItem.store_product[0];
                        itemProxy.SendItemUse(reward.type_id.ToString(), 1);
                        tableView.SetFunctionBtn(enB2TableFunTab.enHighAIAuto, true);
                        proxy.me.highLevelAiAuto = true;
                        GameCacheData.IsUseHighLevelAI = true;
                        AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_START_AUTO_PLAY);
                    });
                }), false);
            }
        }
        else
        {
            ItemGeneralVo itemVo = ItemUtil.GetItemGeneralVo(item.typeId);
            string strName = MultLanguageUtil.Get(itemVo.Name); // 名字
            string content = string.Format(I18nCfg.GetI18nWithLang("txt_use_confirm"), strName); // 消耗品：{0}确认使用吗？
            MessageBoxCallback cb = new MessageBoxCallback();
            cb.content = content;
            cb.leftName = I18nCfg.GetI18nWithLang("txt_cancel");
            // Cancel does nothing, leaving the flags and auto-play unchanged.
            cb.leftBtnCb = () => { };
            cb.rightName = I18nCfg.GetI18nWithLang("txt_sure");
            cb.rightBtnCb = () =>
            {
                itemProxy.SendItemUse(item.typeId, 1);
                tableView.SetFunctionBtn(enB2TableFunTab.enHighAIAuto, true);
                proxy.me.highLevelAiAuto = true;
                GameCacheData.IsUseHighLevelAI = true;
                AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_START_AUTO_PLAY);
            };
            SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(cb, false);
        }
    }



    public void Hide()
    {
        content.gameObject.SetActive(false);
    }

    public void Show()
    {
        content.gameObject.SetActive(true);
        // Kill(false) drops the earlier timer without running its OnComplete, so repeated Show
        // calls restart the four-second countdown rather than hiding early.
        if (m_seqDisappear != null)
        {
            m_seqDisappear.Kill(false);
            m_seqDisappear = null;
        }

        m_seqDisappear = DOTween.Sequence();
        m_seqDisappear.AppendInterval(4);
        m_seqDisappear.OnComplete(() =>
        {
            content.gameObject.SetActive(false);
        });
        // Moves this area after its siblings so it draws above them.
        transform.SetAsLastSibling();
    }

    public void Destroy()
    {
        // The pending timer is killed before destroying, so its callback cannot touch content
        // afterward.
        if (m_seqDisappear != null)
        {
            m_seqDisappear.Kill(false);
            m_seqDisappear = null;
        }

        if (transform != null)
            DestroyObject(transform.gameObject);
    }
}
