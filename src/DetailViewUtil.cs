/*
 * Routes a detail-popup request to one of three singleton detail views, chosen by the data type. A
 * RewardVo is first converted to a RewardCfgVo. Close asks all three views to close.
 */
using UnityEngine;

public class DetailViewUtil
{
    public static void Open(RewardVo item, Transform parentRoot = null)
    {
        RewardCfgVo temVo = ObjectUtil.RewardVo2RewardCfgVo(item);
        Open(temVo,parentRoot);
    }
    public static void Open(RewardCfgVo item,Transform parentRoot =null)
    {
        ItemGeneralVo vo = ItemUtil.GetItemGeneralVo(item);
        // An item with no general data logs an error and opens nothing.
        if(vo == null)
        {
            Debug.LogErrorFormat("Invalid Item, type = {0}, type_id = {1}",item.type,item.type_id);
            return;
        }
        // Items of reward type "title" use TitleDetailView; every other item uses ItemDetailView.
        if(vo.RewardType == "title")
        {
            TitleDetailView.Instance.Open(item, parentRoot);
        }
        else
        {
            ItemDetailView.Instance.Open(item, parentRoot);
        }
    }

    public static void Open(TreasureData vo, Transform parentRoot = null)
    {
        TreasureDetailView.Instance.Open(vo, parentRoot);
    }

    public static void Close()
    {
        TitleDetailView.Close();
        ItemDetailView.Close();
        TreasureDetailView.Close();
    }
}
