/*
 * Keeps the player's bag as the list m_bagItems, answers queries about it, and sends sell and use
 * requests to the server. SetBagItems must supply the list first, because every query loops over
 * it. SendItemUse picks a private sender by item type id. Each sender posts an "itemUse" request
 * through NetHelper. Its callback usually shows a tip, asks UserProxy to refresh with
 * SendMeImportantInfo, patches cached user fields from the reply, and sends
 * "ui_VIEW_HALL_UPDATE_INFO". SendRenameItemUse follows the same round trip but attaches the new
 * name as request data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemProxy : Proxy, IProxy
{
    /// <summary>
    /// The constructor passes this key to the base class. The code below looks up other proxies the
    /// same way, with AppFacade.RetrieveProxy and their NAME.
    /// </summary>
    public static string NAME = "ItemProxy";
    public ItemProxy() : base(NAME)
    {
    }
    ~ItemProxy()
    {
    }
    /// <summary>
    /// Holds the list reference exactly as SetBagItems received it, so the caller and this proxy
    /// share one list. The field is public, so other code can replace it too.
    /// </summary>
    public List<BagItemVo> m_bagItems;
    public List<BagItemVo> GetItems()
    {
        return m_bagItems;
    }
    //typeId 物品類型id
    public List<BagItemVo> GetItems(string type)
    {
        // Filters by the item's configured category, not by its type id, so every bag entry costs
        // one ServCfgProxy lookup.
        ServCfgProxy servCfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        List<BagItemVo> list = new List<BagItemVo>();
        foreach (BagItemVo item in m_bagItems)
        {
            ItemCfgVo cfg = servCfg.GetItem(item.typeId);
            // Keeps items whose config type string equals the argument. For example, asking for
            // category "box" returns every entry whose config says "box", whatever its typeId.
            if (cfg.type == type)
            {
                list.Add(item);
            }
        }
        return list;
    }

    //typeId 物品類型id
    public int GetItemNum(string typeId)
    {
        // Several entries can share a typeId, so this sums GetNum over all of them. Entries
        // holding 3 and 2 of type "16" give 5. An unknown id gives 0.
        int count = 0;
        foreach (BagItemVo item in m_bagItems)
        {
            if (typeId == item.typeId)
            {
                count = count + item.GetNum();
            }
        }
        return count;
    }
    //typeId 物品類型id
    public BagItemVo getItem(int typeId)
    {
        foreach (BagItemVo item in m_bagItems)
        {
            // The int is compared as text, so 16 matches "16". A stored "016" would not match.
            // Only the first matching entry is returned, and null when none matches.
            if (typeId.ToString() == item.typeId)
                return item;
        }
        return null;
    }
    //记牌器
    public BagItemVo GetRecordCardTool()
    {
        // Maps each card-counter type id to a rank. The lowest rank held wins, so "30" beats "16",
        // "17" and "18".
        Dictionary<string, int> recordCardType = new Dictionary<string, int>
        {
            { "30", 1 },
            { "16", 2 },
            { "17", 3 },
            { "18", 4 },
        };
        // 優先顯示time較小的記牌器
        BagItemVo ret = null;
        // 999 is larger than any rank in the table, so the first entry that qualifies is always
        // taken.
        int minTime = 999;
        foreach (BagItemVo bagItemVo in m_bagItems)
        {
            // This check keeps the dictionary lookups below from throwing KeyNotFoundException.
            // The ids here must stay in step with the table's keys.
            if(bagItemVo.typeId == "30"
                || bagItemVo.typeId == "16"
                || bagItemVo.typeId == "17"
                || bagItemVo.typeId == "18") {
                // Entries with a count of zero are skipped. The comparison is strict, so the
                // result does not depend on list order. Holding "17" (rank 3) and "16" (rank 2)
                // returns "16". The method returns null if none is held.
                if (bagItemVo.GetNum() > 0 && minTime > recordCardType[bagItemVo.typeId]) {
                    ret = bagItemVo;
                    minTime = recordCardType[bagItemVo.typeId];
                }
            }
        }
        return ret;
    }

    //歷史記錄器
    public BagItemVo GetHistoryRecordTool()
    {
        // Same ranking scheme for the history recorder: "31" ranks first and "21" last.
        Dictionary<string, int> historyRecordType = new Dictionary<string, int>
        {
            { "31", 1 },
            { "19", 2 },
            { "20", 3 },
            { "21", 4 },
        };
        // 優先顯示time較小的歷史記錄器
        BagItemVo ret = null;
        int minTime = 999;
        foreach (BagItemVo bagItemVo in m_bagItems)
        {
            if (bagItemVo.typeId == "31"
                || bagItemVo.typeId == "19"
                || bagItemVo.typeId == "20"
                || bagItemVo.typeId == "21")
            {
                // As above, only entries with a positive count qualify, and the smallest rank
                // wins.
                if (bagItemVo.GetNum() > 0 && minTime > historyRecordType[bagItemVo.typeId])
                {
                    ret = bagItemVo;
                    minTime = historyRecordType[bagItemVo.typeId];
                }
            }
        }
        return ret;
    }

    public BagItemVo GetHighLevelAIAutoTool()
    {
        foreach (BagItemVo bagItemVo in m_bagItems)
        {
            // Returns the first entry of type "22" without checking its count, unlike the two
            // rank-based lookups above.
            if (bagItemVo.typeId == "22")
            {
                return bagItemVo;
            }
        }
        return null;
    }

    //可打开的箱子数量
    public int GetOpenableBoxNum()
    {
        int num = 0;
        foreach (BagItemVo bagItemVo in m_bagItems)
        {
            // Only box items count.
            if (!ItemUtil.IsBox(bagItemVo.typeId))
                continue;
            // A negative value means the box needs no key. Otherwise the number of boxes that can
            // be opened is capped by this key count.
            int keyNum = ItemUtil.GetKeyNum(bagItemVo.typeId);
            if (keyNum < 0) //不需要钥匙
            {
                // The total is read from the quantity string, not GetNum. int.Parse throws
                // FormatException if that string is not numeric.
                num += int.Parse(bagItemVo.quantity);
            }
            else
            {
                // Example: 5 boxes and 2 keys add 2. 5 boxes needing no key add all 5.
                num += Mathf.Min(int.Parse(bagItemVo.quantity), keyNum);
            }
        }
        return num;
    }
    //设置背包数据
    public void SetBagItems(List<BagItemVo> items)
    {
        // Stores the reference without copying it. Later changes to the caller's list show up in
        // every query.
        m_bagItems = items;
    }
    // 是否擁有改名卡
    public bool hasRenameCard()
    {
        // An empty string is the "none found" marker returned by getRenameCardId.
        if(getRenameCardId() != string.Empty)
        {
            return true;
        }
        return false;
    }
    // 取得擁有的改名卡的item type id
    public string getRenameCardId()
    {
        // Returns the typeId of the first rename card found in the bag, with no check of its
        // count.
        foreach (BagItemVo bagItemVo in m_bagItems)
        {
            if(ItemUtil.IsRenameCard(bagItemVo.typeId))
            {
                return bagItemVo.typeId;
            }
        }
        return string.Empty;
    }

    // 贩卖物品
    public void SendItemSell(string typeId, int num)
    {
        // Requests the sale of num items of this type.
        ItemSellReq reqData = new ItemSellReq();
        reqData.id = typeId;
        reqData.quantity = num;
        // On reply, builds a success tip from the localized item name plus a summary of the
        // returned rewards, then asks UserProxy to refresh. Here UserProxy is null-checked.
        NetHelper.Instance.Send<ItemSellRes>("itemSell", reqData, (res) =>
        {
            List<RewardVo> dataList = res.result;
            string nameStr = MultLanguageUtil.Get(ItemUtil.GetName(typeId));
            string tips = string.Format(I18nCfg.GetI18nWithLang("txt_sale_success"), nameStr);
            tips += ItemUtil.GetRewardTips(dataList);
            TipsNoticeView.Instance.ShowTipsGreen(tips);

            UserProxy payProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            if (payProxy != null) payProxy.SendMeImportantInfo();
        });
    }

    //使用物品 typeId 物品類型id num 使用数量
    public void SendItemUse(string typeId, int num)
    {
        //背包物品使用可能消耗其它类型的物品-比如：宝箱需要钥匙开启(不是webservice接口设置，而是游戏本身逻辑)
        ItemUseReq itemUseReq = new ItemUseReq();
        itemUseReq.id = typeId;
        itemUseReq.quantity = num;
        // Plain item use carries no extra data. Only the rename path fills data.
        itemUseReq.data = null;
        // Branches are tested top to bottom, so an id caught by an earlier test never reaches a
        // later one. Ids 33, 34 and 40 reach SendUseRole only if ItemUtil.IsBox is false for them.
        if (typeId == "29" || typeId == "8" || typeId == "9" || typeId == "10") //使用雙倍時間
        {
            SendUseDoubleExpItem(itemUseReq);
        }
        else if (typeId == "30" || typeId == "16" || typeId == "17" || typeId == "18")
        {
            //3.10.73  记牌器返优化
            SendUseRecodeCardToolItem(itemUseReq);
        }
        else if (typeId == "31" || typeId == "19" || typeId == "20" || typeId == "21")
        {
            SendUseHistoryRecordToolItem(itemUseReq);
        }
        // 高階代打
        else if (typeId == "22")
        {
            SendUseHighLvAIAutoToolItem(itemUseReq);
        }
        // 高階提醒
        else if (typeId == "23")
        {
            SendUsePlayTipsToolItem(itemUseReq);
        }
        // 連線橡皮擦
        else if (typeId == "24")
        {
            SendUseEraseToolItem(itemUseReq);
        }
        // 月卡
        else if (typeId == "7")
        {
            SendUseMonthCard(itemUseReq);
        }
        // 3.10.98 部分箱子使用需要打開界面獲取獎勵
        else if (ItemUtil.IsBox(typeId))
        {
            SendUseBoxItem(itemUseReq);
        }
        else if (typeId == "33" || typeId == "34" || typeId == "40")
        {
            SendUseRole(itemUseReq);
        }
        else
        {
            // Any id not matched above goes through the generic handler.
            SendUseNormalItem(itemUseReq);
        }
    }

    // 改名卡
    public void SendRenameItemUse(string newName)
    {
        // Uses the first rename card in the bag. The method does nothing when the bag holds none.
        string typeId = getRenameCardId();
        if(typeId == string.Empty)
        {
            return;
        }

        ItemUseReq itemUseReq = new ItemUseReq();
        itemUseReq.id = typeId;
        // Consumes exactly one card. The new name travels in the RenameReq attached as request
        // data.
        itemUseReq.quantity = 1;
        RenameReq dataReq = new RenameReq();
        dataReq.name = newName;
        itemUseReq.data = dataReq;
        NetHelper.Instance.Send<RenameRes>("itemUse", itemUseReq, (res) =>
        {
            // When the server refuses, a red tip is shown and the cached name stays as it was.
            if(res.result == false)
            {
                TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_use_name_card_failed"));
                return;
            }
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            UserResResult userInfo = userProxy.UserInfo;
            // Writes the new name into the cached user info before the two notifications, so their
            // listeners see the new name.
            userInfo.name = newName;
            userProxy.SendMeImportantInfo();
            AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
            AppFacade.Instance.SendNotification("VIEW_USER_RENAME_ON_CLICK_RES");
        });
    }

    private void SendUseDoubleExpItem(ItemUseReq req)
    {
        // itemUse
        NetHelper.Instance.Send<ItemDoubleExpRes>("itemUse", req, (res) =>
        {
            // doubleExp is a UTC value from the server, converted here only for the log line.
            Debug.LogFormat("双倍时间截止 = {0}", TimeHelper.GetLocalDateTimeFromUtc(res.result.doubleExp));
            string nameStr = MultLanguageUtil.Get(ItemUtil.GetName(req.id));
            string tips = string.Format(I18nCfg.GetI18nWithLang("txt_item_use_success"), nameStr);
            TipsNoticeView.Instance.ShowTipsGreen(tips);
            // 用户信息界面的双倍时间立即更新
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            // A refresh is requested, and the new double-time end is also copied straight from the
            // reply into the cached buff.
            userProxy.SendMeImportantInfo();
            UserResResult userInfo = userProxy.UserInfo;
            // 更新客户端双倍time
            userInfo.buff.doubleExp = res.result.doubleExp;
        });
    }

    private void SendUseHighLvAIAutoToolItem(ItemUseReq req)
    {
        NetHelper.Instance.Send<ItemHighLevelAIAutoRes>("itemUse", req, (res) =>
        {
            // The reply carries the remaining high-level auto-play count.
            Debug.LogFormat("高階代打次數 = {0}", res.result.highLevelAiAuto);
            string nameStr = MultLanguageUtil.Get(ItemUtil.GetName(req.id));
            string tips = string.Format(I18nCfg.GetI18nWithLang("txt_item_use_success"), nameStr);
            TipsNoticeView.Instance.ShowTipsGreen(tips);
            // 用户信息界面的高階代打次數立即更新
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            // Only this sender null-checks UserProxy before using it.
            if(userProxy != null)
            {
                userProxy.SendMeImportantInfo();
                UserResResult userInfo = userProxy.UserInfo;
                // 更新客户端高階代打次數
                userInfo.buff.highLevelAiAuto = res.result.highLevelAiAuto;
            }
            // Sent whether or not UserProxy was found.
            AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
        });
    }

    private void SendUsePlayTipsToolItem(ItemUseReq req)
    {
        NetHelper.Instance.Send<ItemPlayTipsToolRes>("itemUse", req, (res) =>
        {
            // The reply carries the remaining high-level tip count, which is copied into the
            // cached buff below.
            Debug.LogFormat("高階提示次數 = {0}", res.result.highLevelAiTips);
            string nameStr = MultLanguageUtil.Get(ItemUtil.GetName(req.id));
            string tips = string.Format(I18nCfg.GetI18nWithLang("txt_item_use_success"), nameStr);
            TipsNoticeView.Instance.ShowTipsGreen(tips);
            // 用户信息界面的高階提示次數立即更新
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            userProxy.SendMeImportantInfo();
            UserResResult userInfo = userProxy.UserInfo;
            // 更新客户端高階提示次數
            userInfo.buff.highLevelAiTips = res.result.highLevelAiTips;
            AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
        });
    }

    private void SendUseRecodeCardToolItem(ItemUseReq req)
    {
        NetHelper.Instance.Send<ItemRecodeCardRes>("itemUse", req, (res) =>
        {
            // countCard is the card counter's expiry as a UTC value, copied into the cached buff
            // below.
            Debug.LogFormat("记牌器有效时间截止 = {0}", TimeHelper.GetLocalDateTimeFromUtc(res.result.countCard));
            string nameStr = MultLanguageUtil.Get(ItemUtil.GetName(req.id));
            string tips = string.Format(I18nCfg.GetI18nWithLang("txt_item_use_success"), nameStr);
            TipsNoticeView.Instance.ShowTipsGreen(tips);

            // 用户信息界面的记牌器时间立即更新
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            userProxy.SendMeImportantInfo();
            UserResResult userInfo = userProxy.UserInfo;
            // 更新客户端记牌器time
            userInfo.buff.countCard = res.result.countCard;
            AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
        });
    }

    private void SendUseHistoryRecordToolItem(ItemUseReq req)
    {
        NetHelper.Instance.Send<ItemHistoryRecordRes>("itemUse", req, (res) =>
        {
            // historyRecord is the history recorder's expiry as a UTC value.
            Debug.LogFormat("歷史記錄器有效时间截止 = {0}", TimeHelper.GetLocalDateTimeFromUtc(res.result.historyRecord));
            // 記牌器和歷史記錄器不要公用字樣
            string nameStr = MultLanguageUtil.Get(ItemUtil.GetName(req.id));
            // The tip uses the item's own localized name, so it reads differently from the
            // card-counter tip.
            string tips = string.Format(I18nCfg.GetI18nWithLang("txt_item_use_success"), nameStr);
            TipsNoticeView.Instance.ShowTipsGreen(tips);

            // 用户信息界面的历史记录器时间立即更新
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            userProxy.SendMeImportantInfo();
            UserResResult userInfo = userProxy.UserInfo;
            // 更新客户端历史记录器time
            userInfo.buff.historyRecord = res.result.historyRecord;
            AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
        });
    }

    private void SendUseEraseToolItem(ItemUseReq req)
    {
        NetHelper.Instance.Send<ItemEraseToolRes>("itemUse", req, (res) =>
        {
            // The reply content is not read. Success is assumed once the callback runs.
            string nameStr = MultLanguageUtil.Get(ItemUtil.GetName(req.id));
            string tips = string.Format(I18nCfg.GetI18nWithLang("txt_item_use_success"), nameStr);
            TipsNoticeView.Instance.ShowTipsGreen(tips);
            // 用户信息界面
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            userProxy.SendMeImportantInfo();
            UserResResult userInfo = userProxy.UserInfo;
            // 更新客户端断线次数
            userInfo.gameStat.disconnectCount = 0;
            AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
        });
    }

    // 使用月卡物品
    private void SendUseMonthCard(ItemUseReq req)
    {
        NetHelper.Instance.Send<ItemMonthCardsRes>("itemUse", req, (res) =>
        {
            // A false result shows the "txt_month_card_effect" tip and leaves the cached end time
            // unchanged.
            if (res.result == false)
            {
                TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_month_card_effect"));
                return;
            }
            string nameStr = MultLanguageUtil.Get(ItemUtil.GetName(req.id));
            string tips = string.Format(I18nCfg.GetI18nWithLang("txt_item_use_success"), nameStr);
            TipsNoticeView.Instance.ShowTipsGreen(tips);
            // 用户信息界面
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            userProxy.SendMeImportantInfo();
            // 以服务器时间计算月卡截止时间
            userProxy.UserInfo.monthCardEndDateline = TJTimeMgr.Instance.GetServerTime() + 2592000;
            AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
        });
    }

    // 普通使用物品
    private void SendUseNormalItem(ItemUseReq req)
    {
        NetHelper.Instance.Send<ItemUseRes>("itemUse", req, (res) =>
        {
            // Rewards are passed on with the item id as a KeyValuePair via "ui_bag_view_result".
            // An empty reward list only gets a success tip.
            if (res.result.reward.Count > 0)
            {
                //2.8 修改需求 - 打开许愿池
                KeyValuePair<string, List<RewardVo>> k2v2 = new KeyValuePair<string, List<RewardVo>>(req.id, res.result.reward);
                AppFacade.Instance.SendNotification("ui_bag_view_result", k2v2);
            }
            else
            {
                // 当领取的礼物为0的时候，不弹窗，文案提示礼包使用成功。
                string nameStr = MultLanguageUtil.Get(ItemUtil.GetName(req.id));
                string tips = string.Format(I18nCfg.GetI18nWithLang("txt_item_use_success"), nameStr);
                TipsNoticeView.Instance.ShowTipsGreen(tips);
            }

            // Refreshes user info and the hall whichever branch ran.
            UserProxy shopProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            shopProxy.SendMeImportantInfo();
            AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
        });
    }

    // 奖励是箱子
    private void SendUseBoxItem(ItemUseReq req)
    {
        NetHelper.Instance.Send<ItemUseRes>("itemUse", req, (res) =>
        {
            // An empty reward list opens no view. Only the refresh below runs.
            if (res.result.reward.Count > 0)
            {
                // 3.10.95 改需求，背包中点击的箱子类物品要打开开箱子界面
                // OpenBoxView可用于开箱子，格式和 ObtainItemView 相同
                SingletonMonoBehaviour<UIMgr>.Instance.Show<OpenBoxView>(res.result.reward);
                // 方便另外OpenBoxView界面使用箱子信息
                OpenBoxMediator openBoxMediator = AppFacade.Instance.RetrieveMediator("OpenBoxMediator") as OpenBoxMediator;
                // Passes the box type id so the mediator knows which box was opened.
                openBoxMediator.ChangeBox(req.id);
            }

            // 刷新用户信息，不处理返回值
            UserProxy shopProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            // Its reply is not read here. The hall update notification follows straight after.
            shopProxy.SendMeImportantInfo();
            AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
        });
    }

    // 奖励是角色皮肤
    private void SendUseRole(ItemUseReq req)
    {
        NetHelper.Instance.Send<ItemUseRes>("itemUse", req, (res) =>
        {
            if (res.result.reward.Count > 0)
            {
                // Role items show their rewards in ObtainItemView, while boxes use OpenBoxView.
                SingletonMonoBehaviour<UIMgr>.Instance.Show<ObtainItemView>(res.result.reward);
            }
            
            UserProxy shopProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            // Refresh and hall update run even when no reward came back.
            shopProxy.SendMeImportantInfo();
            AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
        });
    }
}
