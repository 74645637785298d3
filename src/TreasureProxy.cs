/*
 * Holds the client copy of the player's treasures: equipped slots, every owned treasure, the
 * sorted bag (owned minus equipped) and rarity-refresh failure counts. Request methods send
 * through NetHelper. Their callbacks either refetch everything through TreasureInfoReq, which
 * rebuilds state in SetData and sends VIEW_TREASURE_LIST, or patch the local lists and send the
 * notifications TreasureMediator handles. Most queries look up type_id and rarity in the config
 * from ServCfgProxy. userTreasure has no initializer, so SetData must run before any query that
 * walks it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreasureProxy : Proxy {
    public new static string NAME = "TreasureProxy";

    List<TreasureEquipInfo> userTreasure;  // 当前佩戴的宝物
    List<TreasureInfo> treasureBagList = new List<TreasureInfo>(); // 宝物背包里
    List<TreasureInfo> treasureList = new List<TreasureInfo>();  // 所有拥有的宝物
    /// <summary>
    /// Replaced by the response list on every SetData, then edited locally by
    /// Add/RemoveRarityRefreshFailedTimes after each rarity attempt.
    /// </summary>
    List<RarityRefreshTime> rarityRefreshTime = new List<RarityRefreshTime>();


    public TreasureProxy() : base(NAME) {

    }

    /// <summary>
    /// Entry point for a TreasureInfoRes that arrives outside TreasureInfoReq. It rebuilds state
    /// but sends no notification.
    /// </summary>
    public void OnRecv(TreasureInfoRes res)
    {
        SetData(res);
    }

    // 请求宝物信息
    public void TreasureInfoReq(System.Action act = null)
    {
        // On reply, state is rebuilt before VIEW_TREASURE_LIST is sent and before act runs, so
        // both see the new lists.
        NetHelper.Instance.Send<TreasureInfoRes>("treasureInfo", null, delegate (TreasureInfoRes res)
        {
            SetData(res);

            AppFacade.Instance.SendNotification("VIEW_TREASURE_LIST");
            if (act != null)
            {
                act();
            }
        });
    }

    public void TreasureEquipReq(int treasureId)
    {
        TreasureEquipReq req = new TreasureEquipReq();
        req.treasureId = treasureId;
        NetHelper.Instance.Send<TreasureEquipRes>("treasureEquip", req, delegate (TreasureEquipRes res)
        {
            // Equip state is not patched locally. The full refetch that follows moves the treasure
            // from bag to slot.
            TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_equip"), 0f);
            TreasureInfoReq();
        });
    }

    public void TreasureUnLoadReq(int type)
    {
        TreasureUnLoadReq req = new TreasureUnLoadReq();
        req.type = type;
        NetHelper.Instance.Send<TreasureUnLoadRes>("treasureUnEquip", req, delegate (TreasureUnLoadRes res)
        {
            TreasureInfoReq();
        });
    }

    public void TreasureSellReq(int treasureId)
    {
        TreasureSellReq req = new TreasureSellReq();
        req.treasureId = treasureId;
        NetHelper.Instance.Send<TreasureSellRes>("treasureSell", req, delegate (TreasureSellRes res)
        {
            TreasureInfoReq();
            // Refreshes the user's currencies through UserProxy, then asks for the currency
            // animation.
            SendMeImportantInfo();
        });
    }

    public void TreasureRefreshLevelReq(int type, bool safeguardGem)
    {
        TreasureRefreshLevelReq req = new TreasureRefreshLevelReq();
        req.type = type;
        req.safeguardGem = safeguardGem;
        NetHelper.Instance.Send<TreasureRefreshLevelRes>("treasureRefreshLevel", req, delegate (TreasureRefreshLevelRes res)
        {
            TreasureInfoReq();
            SendMeImportantInfo();
            // TreasureInfoReq is itself asynchronous, so this notification usually reaches the
            // mediator before the refetched list does. The mediator's delay covers that gap.
            AppFacade.Instance.SendNotification("VIEW_TREASURE_SOPH_LV", res.result.changeLevel);
        });
    }

    /// <summary>
    /// costTreasureId comes first, unlike the request field order. The target must be an equipped
    /// treasure, because it is looked up among the slots.
    /// </summary>
    public void TreasureRefreshRatityReq(int costTreasureId, int treasureId, bool safeguardGem)
    {
        TreasureRefreshRatityReq req = new TreasureRefreshRatityReq();
        req.costTreasureId = costTreasureId;
        req.treasureId = treasureId;
        req.safeguardGem = safeguardGem;
        NetHelper.Instance.Send<TreasureRefreshRatityRes>("treasureRefreshRarity", req, delegate(TreasureRefreshRatityRes res) 
        {
            // Here the state is patched locally instead of refetched: the cost treasure leaves the
            // bag and the slot's type id changes in place.
            RemoveTreasure(costTreasureId);
            TreasureEquipInfo ET = GetEquipTreasure(treasureId);
            ServCfgProxy service = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
            TreasureItemCfgVo CFG = service.Cfg.treasure.GetTreasureItem(ET.treasure.treasureTypeId);
            if (res.result.success)
            {
                // On success the slot takes the config id of the next quality for the same
                // type_id, rarity and sub_rarity.
                TreasureItemCfgVo nextTreasureItem = service.Cfg.treasure.GetNextQualityTreasureItem(CFG.type_id, CFG.rarity, CFG.sub_rarity);
                ET.treasure.treasureTypeId = nextTreasureItem.id;
                // Runs after the type id has changed, so it drops the failure record keyed by the
                // new type id.
                RemoveRarityRefreshFailedTimes(ET.treasure.treasureTypeId);
            }
            else
            {
                // A failure adds one to the count for the current type id, creating the entry with
                // 1 if none exists.
                AddRarityRefreshFailedTimes(ET.treasure.treasureTypeId);
            }
            SendMeImportantInfo();
            AppFacade.Instance.SendNotification("VIEW_TREASURE_SOPH", res.result.success);
        });
    }

    public void TreasureAdvanceReq(int treasureId, List<int> costTreasureIds)
    {
        TreasureAdvanceReq req = new TreasureAdvanceReq();
        req.treasureId = treasureId;
        req.costTreasureIds = costTreasureIds;
        NetHelper.Instance.Send<TreasureAdvanceRes>("treasureEvolve", req, delegate(TreasureAdvanceRes res)
        {
            // Cost treasures leave only the bag. treasureList still holds them until the next
            // SetData.
            foreach (int cid in costTreasureIds)
            {
                RemoveTreasure(cid);
            }
            TreasureEquipInfo ET = GetEquipTreasure(treasureId);
            // The server's TreasureInfo replaces the slot's object outright, so references to the
            // old object held elsewhere go stale.
            ET.treasure = res.result;
            AppFacade.Instance.SendNotification("VIEW_TREASURE_ADVANCE");
        });
    }

    public void EvolvementRefreshReq(int treasureId, bool IsCostGem, List<int> costTreasureIds, int lockAttrType)
    {
        EvolvementRefreshReq req = new EvolvementRefreshReq();
        req.treasureId = treasureId;
        req.isCostGem = IsCostGem;
        req.costTreasureIds = costTreasureIds;
        req.lockAttrType = lockAttrType;
        NetHelper.Instance.Send<TreasureAdvanceRes>("treasureEvolvementRefresh", req, delegate (TreasureAdvanceRes res)
        {
            // costTreasureIds may be null here, for example when the refresh is paid with gems
            // only.
            if (costTreasureIds != null)
            {
                foreach (int cid in costTreasureIds)
                {
                    RemoveTreasure(cid);
                }
            }
            TreasureEquipInfo ET = GetEquipTreasure(treasureId);
            ET.treasure = res.result;
            // The gem-use counter is only incremented on the client. It is reset to the server
            // value on the next SetData.
            if (IsCostGem == true)
            {
                ET.evolveRarityGemTimes += 1;
            }
            
            AppFacade.Instance.SendNotification("VIEW_TREASURE_EVOLVETARITY_SOPH", lockAttrType);
            SendMeImportantInfo();

            foreach (ExAttr attr in res.result.attr)
            {
                Debug.Log("洗练数据" + attr.attrType +";"+ attr.attrValue);
            }
        });
    }

    /// <summary>
    /// Searches only the equipped slots. It returns null if the id is in the bag or unknown.
    /// </summary>
    private TreasureEquipInfo GetEquipTreasure(int treasureId)
    {
        foreach (TreasureEquipInfo info in userTreasure)
        {
            if (info.treasure!= null && info.treasure.treasureId == treasureId)
            {
                return info;
            }
        }
        return null;
    }

    private void SendMeImportantInfo()
    {
        UserProxy up = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        up.SendMeImportantInfo(delegate() {
            AppFacade.Instance.SendNotification("VIEW_CURRENCY_ANIMATION", 0f);
        });
    }

    /// <summary>
    /// Rebuilds all local lists from one response. Owned items are copied into treasureList,
    /// equipped ones are removed from the working list, and the rest are ordered into
    /// treasureBagList by score and then grouped by rarity.
    /// </summary>
    void SetData(TreasureInfoRes res)
    {

        treasureList.Clear();
        userTreasure = res.result.userTreasure;
        treasureBagList.Clear();
        rarityRefreshTime = res.result.rarityRefreshTimes;
        
        // This is the response's own list, not a copy, so the removals below also empty
        // res.result.treasureList.
        List<TreasureInfo> tresureInfoCopy = res.result.treasureList;
        List<TreasureInfo> treasureBagListTempt = new List<TreasureInfo>();
        ServCfgProxy service = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        foreach (TreasureInfo it in tresureInfoCopy)
        {
            treasureList.Add(it);
        }
        // For each slot only the first owned entry with the same treasureId is removed. Slots with
        // a null treasure remove nothing.
        foreach (TreasureEquipInfo info in userTreasure)
        {
            for (int i = 0; i < tresureInfoCopy.Count; i++)
            {
                
                if (info.treasure != null && info.treasure.treasureId == tresureInfoCopy[i].treasureId)
                {
                    tresureInfoCopy.RemoveAt(i);
                    break;
                }
            }
        }
        
        int sCount = tresureInfoCopy.Count;
        int tempQ = 0;
        List<int> qList = new List<int>();
        List<TreasureInfo> itList = new List<TreasureInfo>();
        // A selection sort: each pass takes the highest (2 - type_id) * 10 + rarity left. For
        // example, type_id 1 with rarity 3 scores 13 and beats type_id 2 with rarity 5, which
        // scores 5. Ties keep the earlier item because the test is strict.
        for (int j = 0; j < sCount; j++)
        {
            int vmax = -100;
            int maxIndex = -1;
            for (int i = 0; i < tresureInfoCopy.Count; i++)
            {
                TreasureInfo it = tresureInfoCopy[i];
                TreasureItemCfgVo cfgVo = service.Cfg.treasure.GetTreasureItem(it.treasureTypeId);
                if ((2 - cfgVo.type_id) * 10 + cfgVo.rarity > vmax)
                {
                    tempQ = cfgVo.rarity;
                    maxIndex = i;
                    vmax = (2 - cfgVo.type_id) * 10 + cfgVo.rarity;
                }
            }
            if (maxIndex >= 0)
            {
                itList.Add(tresureInfoCopy[maxIndex]);
                tresureInfoCopy.RemoveAt(maxIndex);
                // Records each distinct rarity among the picked items. tempQ holds the rarity of
                // the item just chosen.
                if (!qList.Contains(tempQ))
                {
                    qList.Add(tempQ);
                }
            }
        }
        // Rarities in descending order, so the bag starts with the highest rarity group.
        qList.Sort(delegate (int l, int r)
        {
            return -(l - r);
        }
        );
        for (int i = 0; i < qList.Count; i++)
        {
            int q = qList[i];
            // Walks backwards so that Remove only shifts items already visited. Within one rarity
            // this reverses the score order. For rarity 4 with A (type_id 1, score 14) before B
            // (type_id 2, score 4) in itList, B enters the bag first.
            for (int j = itList.Count; j > 0; j--)
            {
                TreasureInfo it = itList[j- 1];
                TreasureItemCfgVo cfgVo = service.Cfg.treasure.GetTreasureItem(it.treasureTypeId);
                if (cfgVo != null &&cfgVo.rarity == q)
                {
                    treasureBagList.Add(it);
                    itList.Remove(it);
                }
            }
        }
    }


    /// <summary>
    /// Returns the equipped treasures' own ExAttr objects of types 9 and 10, not copies.
    /// </summary>
    public List<ExAttr> GetEmojAttrs()
    {
        List<ExAttr> result = new List<ExAttr>();
        foreach (TreasureEquipInfo info in userTreasure)
        {
            if(info.treasure == null || info.treasure.attr  == null)
                continue;
            foreach (ExAttr attr in info.treasure.attr)
            {
                if (attr.attrType == 9 || attr.attrType == 10)
                {
                    result.Add(attr);
                }
            }
        }
        return result;
    }

    public bool HasEmoj(int emojId)
    {
        // Ids 1 to 12 are always available. Id 13 needs an equipped attribute of type 9, id 14 one
        // of type 10, and any other id returns false.
        if(emojId > 0 && emojId <= 12)
            return true;
        foreach (TreasureEquipInfo info in userTreasure)
        {
            if (info.treasure == null || info.treasure.attr == null)
                continue;
            foreach (ExAttr attr in info.treasure.attr)
            {
                if (attr.attrType == 9 && emojId == 13)
                {
                    return true;
                }
                if (attr.attrType == 10 && emojId == 14)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Matches by slot type and returns the first match, or null when there is none.
    /// </summary>
    public TreasureEquipInfo GetEquipInfo(int type)
    {
        foreach (TreasureEquipInfo info in userTreasure)
        {
            if (info.type == type)
            {
                return info;
            }
        } 
        return null;
    }

    /// <summary>
    /// True as soon as any slot holds a non-null treasure, even one whose treasureId is 0.
    /// </summary>
    public bool HasEquip()
    {
        foreach (TreasureEquipInfo info in userTreasure)
        {
            if (info.treasure != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the internal list, so changes made by callers change the proxy's state.
    /// </summary>
    public List<TreasureEquipInfo> GetEquipList()
    {
        return userTreasure;
    }

    public List<TreasureInfo> GetTreasureList()
    {
        return treasureBagList;
    }

    /// <summary>
    /// Searches every owned treasure as of the last SetData, equipped ones included.
    /// </summary>
    public TreasureInfo GetTreasureInfoByTreasureId(int treasureId)
    {
        foreach (TreasureInfo info in treasureList)
        {
            if (info.treasureId == treasureId)
            {
                return info;
            }
        }
        return null;
    }

    public TreasureInfo GetTreasureInfoByTreasureTypeId(int treasureTypeId)
    {
        foreach (TreasureInfo info in treasureList)
        {
            if (info.treasureTypeId == treasureTypeId)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// A type of 0 matches every type. The lowest rarity wins, the earlier bag item wins ties, and
    /// rarity must be under 100 to be picked. It returns null when nothing matches.
    /// </summary>
    public TreasureInfo GetLowQuality(int type)
    {
        ServCfgProxy service = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        TreasureCfgVo cfgVo = service.Cfg.treasure;
        TreasureEquipInfo equipInfo = GetEquipInfo(type);

        int quality = 100;
        TreasureInfo info = null;
        foreach (TreasureInfo it in treasureBagList)
        {
            TreasureItemCfgVo cfg = cfgVo.GetTreasureItem(it.treasureTypeId);
            if (cfg.type_id == type || type == 0)
            {
                if (cfg.rarity < quality)
                {
					quality = cfg.rarity;
                    info = it;
                }
            }
        }
        return info;
    }

    /// <summary>
    /// Same as GetLowQuality with type 0: the first bag item of the lowest rarity below 100, or
    /// null.
    /// </summary>
    public TreasureInfo GetAnyLowQuality()
    {
        ServCfgProxy service = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        TreasureCfgVo cfgVo = service.Cfg.treasure;

        int quality = 100;
        TreasureInfo info = null;
        foreach (TreasureInfo it in treasureBagList)
        {
            TreasureItemCfgVo cfg = cfgVo.GetTreasureItem(it.treasureTypeId);
            if (cfg.rarity < quality)
            {
                quality = cfg.rarity;
                info = it;
            }
        }
        return info;
    }

    /// <summary>
    /// Ids in bag order, that is rarity groups from high to low.
    /// </summary>
    public List<int> GetTreasuresByType(int type)
    {
        ServCfgProxy service = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        TreasureCfgVo cfgVo = service.Cfg.treasure;
        List<int> treasures = new List<int>();
        foreach (TreasureInfo it in treasureBagList)
        {
            TreasureItemCfgVo cfg = cfgVo.GetTreasureItem(it.treasureTypeId);
            if (cfg.type_id == type)
            {
                treasures.Add(it.treasureId);
            }
        }

        return treasures;
    }

    /// <summary>
    /// Collects rarity-5 bag ids, up to num, where 0 means no limit. Items with exLevel 0 go to the
    /// front. For bag order X (exLevel 2), Y (0), Z (0) the result is [Z, Y, X].
    /// </summary>
    public List<int> GetMaxQualityTreasures(int num)
    {
        ServCfgProxy service = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        TreasureCfgVo cfgVo = service.Cfg.treasure;
        List<int> treasures = new List<int>();
        foreach (TreasureInfo it in treasureBagList)
        {
            TreasureItemCfgVo cfg = cfgVo.GetTreasureItem(it.treasureTypeId);
            if (cfg.rarity == 5)
            {
                // The limit is checked before inserting, so once num ids are held, later items are
                // skipped even when their exLevel is 0.
                if (treasures.Count < num || num == 0)
                {
                    if (it.exLevel == 0)
                    {
                        treasures.Insert(0, it.treasureId);
                    }
                    else
                    {
                        treasures.Add(it.treasureId);
                    }
                    
                }
            }
        }

        return treasures;
    }

    public List<int> GetAnyTypeTreasures(int num)
    {
        ServCfgProxy service = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        TreasureCfgVo cfgVo = service.Cfg.treasure;
        List<int> treasures = new List<int>();
        foreach (TreasureInfo it in treasureBagList)
        {
            TreasureItemCfgVo cfg = cfgVo.GetTreasureItem(it.treasureTypeId);
            treasures.Add(it.treasureId);
            // The count is checked after adding, so num 0 or a negative num never matches and the
            // whole bag is returned.
            if(treasures.Count == num)
                break;
        }
        return treasures;
    }

    /// <summary>
    /// A type with no record counts as 0 failures.
    /// </summary>
    public int GetRarityRefreshFailedTimes(int treasureTypeId)
    {
        foreach (RarityRefreshTime info in rarityRefreshTime)
        {
            if (info.treasureTypeId == treasureTypeId)
            {
                return info.failedTimes;
            }
        }
        return 0;
    }

    public void AddRarityRefreshFailedTimes(int treasureTypeId)
    {
        bool find = false;
        foreach (RarityRefreshTime info in rarityRefreshTime)
        {
            if (info.treasureTypeId == treasureTypeId)
            {
                find = true;
                info.failedTimes++;
                break;
            }
        }
        if (!find)
        {
            RarityRefreshTime info = new RarityRefreshTime(treasureTypeId,1);
            rarityRefreshTime.Add(info);
        }
    }

    public void RemoveRarityRefreshFailedTimes(int treasureTypeId)
    {
        foreach (RarityRefreshTime info in rarityRefreshTime)
        {
            if (info.treasureTypeId == treasureTypeId)
            {
                rarityRefreshTime.Remove(info);
                // Leaving right after Remove keeps the foreach from advancing an enumerator over a
                // modified list, which would throw InvalidOperationException.
                break;
            }
        }
    }

    /// <summary>
    /// Counts bag items of rarity 5. Equipped treasures are not counted.
    /// </summary>
    public int GetMaxQualityNum()
    {
        int result = 0;
        ServCfgProxy service = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        TreasureCfgVo cfgVo = service.Cfg.treasure;
        foreach (TreasureInfo it in treasureBagList)
        {
            TreasureItemCfgVo cfg = cfgVo.GetTreasureItem(it.treasureTypeId);
            if (cfg.rarity == 5)
            {
                result++;
            }
        }
        return result;
    }

    // remove from tresure bag, including advance
    public void RemoveTreasure(int treasureId)
    {
        // Removes only the first match from the bag and leaves at once, as in
        // RemoveRarityRefreshFailedTimes, so the enumerator is not touched after the list changes.
        foreach (TreasureInfo info in this.treasureBagList)
        {
            if (info.treasureId == treasureId)
            {
                this.treasureBagList.Remove(info);
                break;
            }
        }
    }

    public int GetBagAndEquipeCount(int type)
    {
        ServCfgProxy service = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        TreasureCfgVo cfgVo = service.Cfg.treasure;
        int num = 0;
        foreach (TreasureInfo it in treasureBagList)
        {
            TreasureItemCfgVo cfg = cfgVo.GetTreasureItem(it.treasureTypeId);
            if (cfg.type_id == type)
            {
                num ++;
            }
        }

        // Counts slots by their slot type, including slots whose treasure is null.
        foreach (TreasureEquipInfo info in userTreasure)
        {
            if (info.type == type)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Bag-only version of GetBagAndEquipeCount. Each item is matched through its config type_id.
    /// </summary>
    public int GetBagCount(int type)
    {
        ServCfgProxy service = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        TreasureCfgVo cfgVo = service.Cfg.treasure;
        int num = 0;
        foreach (TreasureInfo it in treasureBagList)
        {
            TreasureItemCfgVo cfg = cfgVo.GetTreasureItem(it.treasureTypeId);
            if (cfg.type_id == type)
            {
                num++;
            }
        }
        return num;
    }

}
