/*
 * Shows one treasure slot as a quality frame, an icon and an advanced marker, and opens its detail
 * view on click. Init caches the child images and binds the button on first use only, then stores
 * the TreasureInfo and redraws. SetValue looks the item up in the server config to choose the
 * frame and icon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class TreasureViewItem : MonoBehaviour
{
    private TreasureInfo info = null;

    private bool inited = false;

    //品阶
    private Image bg;
    //图标
    private Image iconImg;
    //是否是进阶
    private Image iconAdvancedImg;

    private Button btn;

    public void Init(TreasureInfo info)
    {
        // The inited flag limits the component lookups and the click binding to the first Init, so
        // a reused slot only gets new data.
        if (!inited)
        {
            bg = transform.GetComponent<Image>();
            iconImg = transform.Find("img_icon").GetComponent<Image>();
            iconAdvancedImg = transform.Find("img_icon_advanced").GetComponent<Image>();

            btn = transform.GetComponent<Button>();
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(OnTreasureClick);

            inited = true;
        }
        this.info = info;
        transform.gameObject.SetActive(true);
        SetValue();
    }

    void SetValue()
    {
        // A null info or a treasureId of 0 counts as empty: the icons are hidden and the frame
        // uses img_quality_color6; clicks on an empty slot do nothing.
        if (info == null || info.treasureId == 0)
        {
            iconImg.gameObject.SetActive(false);
            iconAdvancedImg.gameObject.SetActive(false);
            bg.sprite = AtlasUtil.GetCommonImage("img_quality_color6");
        }
        else
        {
            ServCfgProxy proxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;

            TreasureItemCfgVo treasure = proxy.Cfg.treasure.GetTreasureItem(info.treasureTypeId);
            TreasureVo vo = TreasureCfg.GetTreasureByType(treasure.type_id);

            // The frame sprite name is built from the rarity; for example, rarity 3 gives
            // img_quality_color3.
            bg.sprite = AtlasUtil.GetCommonImage("img_quality_color" + treasure.rarity);

            // The advanced marker shows only when exLevel is above 0.
            iconAdvancedImg.gameObject.SetActive(info.exLevel > 0);

            iconImg.sprite = TreasureCfg.GetTreasureSprite(vo.type_id, treasure.rarity);

            iconImg.gameObject.SetActive(true);
        }
    }

    void OnTreasureClick()
    {
        if(info == null || info.treasureId == 0)
        {
            return;
        }
        TreasureData data = new TreasureData();
        data.vo = new TreasureEquipInfo();
        data.vo.level = 0;
        data.vo.treasure = info;
        // The detail view is opened as from the bag with level 0; type carries the treasureId.
        data.openFrom = enTreasureOpenFrom.Bag;
        data.vo.type = info.treasureId;

        DetailViewUtil.Open(data);
    }
}
