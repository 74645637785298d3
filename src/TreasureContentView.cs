/*
 * Shows the three equipped treasure slots and tracks the selected slot type in the static
 * m_currIndex, where 0 means none and 1 to 3 name a slot type. Initwidget must run first to build
 * one TreasureItemView per slot from the child nodes img_bg_icon_1 to img_bg_icon_3.
 * ShowAllEquipTreasure then draws each slot from the equip list and moves the selection when it
 * points at an empty slot. Clicking an equipped slot sets m_currIndex to that slot's type and
 * opens its detail view.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TreasureContentView : MonoBehaviour
{
    /// <summary>
    /// Static, so the selection is shared by every instance and survives the view being rebuilt;
    /// the nested slot views write it on click.
    /// </summary>
    public static int m_currIndex = 0;
    
    /// <summary>
    /// 显示整个装备宝物
    /// </summary>
    public void ShowAllEquipTreasure(List<UserTreasure> equipList)
    {
        // Ends as the type of the first slot holding a treasure, or 0 when no slot does.
        int showType = 0;
        // The loop runs over items, so equipList needs at least as many entries as there are slot
        // views.
        for (int i = 0; i < items.Count; i++) {
            
            UserTreasure treasure = equipList[i];
            items[i].ShowEquipTreasureInfo(treasure);
            
            // 优先显示1号背包的宝物
            if(treasure.treasure != null)
            {
                if (showType == 0)
                {
                    showType = treasure.type;
                }
            }
        }

        // Example: slot 1 is empty, slots 2 and 3 are filled and m_currIndex is 1, so showType is
        // 2. Since equipList[0] is empty, the selection moves to 2; with m_currIndex 3 it would
        // stay 3. This indexing assumes entry k-1 of equipList is the slot of type k.
        if (showType == 0)
        {
            m_currIndex = 0;
        }
        else if (m_currIndex == 0)
        {
            m_currIndex = showType;
        }
        else if (equipList[m_currIndex - 1].treasure == null)
        {
            m_currIndex = showType;
        }
    }

    private List<TreasureItemView> items = new List<TreasureItemView>();
    
    /// <summary>
    /// 显示选中图片
    /// </summary>
    private void ShowSelImage(int type)
    {
        for(int i=0; i<3; i++) {
            Image imgSel = GoHelper.Find<Image>(m_iconBg[i].transform,"img_selected");
            imgSel.gameObject.SetActive(i == (type - 1));
        }
    }
    
    class TreasureItemView {
        private Transform transform;
        private int posIndex = 0;
        private Image imgNotEquip;
        private Image imgLv;
        private Image imgIcon;
        private Image imgAdvance;
        private Image imgBg;
        private Image imgSel;
        private TButton btn;
        private TextMeshProUGUI txtLv;

        /// <summary>
        /// Child names are suffixed with posIndex, so posIndex 2 finds img_icon_2, img_bg_lv_2 and
        /// txt_lv_num_2. Each slot begins in the empty state.
        /// </summary>
        public void InitWidget(Transform transform, int posIndex)
        {
            this.posIndex = posIndex;
            this.transform = transform;
            imgBg = transform.GetComponent<Image>();
            imgSel = transform.Find("img_selected").GetComponent<Image>();
            imgSel.gameObject.SetActive(false);
            imgNotEquip = GoHelper.Find<Image>(imgBg.transform, "bg_not");
            imgLv = GoHelper.Find<Image>(imgBg.transform, "img_bg_lv_"+posIndex);
            imgIcon = GoHelper.Find<Image>(imgBg.transform, "img_icon_"+posIndex);
            imgAdvance = GoHelper.Find<Image>(imgBg.transform, "img_icon_advanced");
            txtLv = GoHelper.Find<TextMeshProUGUI>(imgLv.transform, "txt_lv_num_" + posIndex);
            btn = imgBg.GetComponent<TButton>();

            NoEquipTreasure(posIndex);
        }
        
        /// <summary>
        /// The empty state uses a grey background and icon and the img_quality_color1 frame, hides
        /// the level badge and advanced mark, and shows the slot type's icon at quality 1.
        /// </summary>
        public void NoEquipTreasure(int type)
        {
            imgNotEquip.gameObject.SetActive(true);
            imgLv.gameObject.SetActive(false);
            imgBg.sprite = AtlasUtil.GetCommonImage("img_quality_color1");
            imgIcon.sprite = TreasureCfg.GetTreasureSprite(type, 1);
            imgIcon.material = PathUtil.GetGrayMaterial();
            imgAdvance.gameObject.SetActive(false);
            imgBg.material = PathUtil.GetGrayMaterial();
            txtLv.text = string.Empty;
        }

        public void ShowEquipTreasureInfo(UserTreasure info)
        {
            TreasureProxy proxy = (TreasureProxy)AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME);
            ServCfgProxy treasureProxy = (ServCfgProxy)AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME);
            int type = info.type;
            
            // Listeners are cleared on every call so repeated refreshes do not stack click
            // handlers, and an empty slot is left with no click action.
            btn.onClick.RemoveAllListeners();
            TreasureVo cfgVo = TreasureCfg.GetTreasureByType(type);
            // A slot counts as equipped only when it has a treasure whose treasureTypeId is not 0.
            if (info.treasure != null && info.treasure.treasureTypeId != 0)
            {
                imgNotEquip.gameObject.SetActive(false);
                imgLv.gameObject.SetActive(true);

                TreasureItemCfgVo itemCfg = treasureProxy.Cfg.treasure.GetTreasureItem(info.treasure.treasureTypeId);
                int index = type;
                // The frame and icon follow the item's rarity, so rarity 3 selects
                // img_quality_color3. Setting the materials to null removes the grey material of
                // the empty state.
                imgBg.sprite = AtlasUtil.GetCommonImage("img_quality_color" + itemCfg.rarity);
                imgIcon.sprite = TreasureCfg.GetTreasureSprite(type, itemCfg.rarity);
                imgAdvance.gameObject.SetActive(info.treasure.exLevel > 0);
                imgIcon.material = null;
                imgBg.material = null;
                txtLv.text = info.level.ToString();

                btn.onClick.AddListener(()=>
                {
                    // Selecting a slot records its type, then opens the detail view with openFrom
                    // SelfEquip.
                    m_currIndex = index;

                    TreasureData tdata = new TreasureData();
                    tdata.vo = new TreasureEquipInfo();
                    tdata.vo.level = info.level;
                    tdata.vo.treasure = info.treasure;
                    tdata.isSelf = false;
                    tdata.openFrom = enTreasureOpenFrom.SelfEquip;
                    tdata.vo.type = info.type;
                    DetailViewUtil.Open(tdata);

                });
            }
            else
            {
                NoEquipTreasure(type);
            }
        }
    }
    
    private Image[] m_iconBg = new Image[3];
    /// <summary>
    /// 初始化组件UI
    /// </summary>
    public void Initwidget()
    {
        // Clearing first keeps the list at three slot views when Initwidget runs again.
        items.Clear();

        for (int i = 0; i < 3; i++)
        {

            Transform transform = this.transform.Find("img_bg_icon_" + (i + 1));
            TreasureItemView item = new TreasureItemView();
            item.InitWidget(transform, i+1);
            items.Add(item);
         }
    }
}
