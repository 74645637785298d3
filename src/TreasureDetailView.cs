/*
 * Shows a pop-up detail card for a treasure next to the pointer, with buttons to sell, equip or
 * unload it. One shared instance is built on first use from a prefab, and its widgets and click
 * handlers are bound once. Each Open then reparents the card, fills it from the TreasureData in
 * Data and the server config, positions it by the mouse and shows it. The fill step picks the
 * value range by treasure type, shows the stats preview only when no higher quality exists, and
 * shrinks the background for each section it hides. Selling asks for confirmation through
 * MessageBoxView unless the player ticked its toggle earlier the same day.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TreasureDetailView : BaseDetailArea
{
    Image m_imgBg;
    Image m_imgAdvanced;
    Image m_imgIcon;
    Transform m_panPreviewBg;
    Transform m_panPreviewAttr;
    /// <summary>
    /// Two preview lines, filled from the treasure's extra attributes or both set to a
    /// random-attribute placeholder.
    /// </summary>
    Text[] m_txtPreviewAttrArray = new Text[2];

    TMPro.TextMeshProUGUI m_txtName;
    TMPro.TextMeshProUGUI m_txtLvNum;
    TMPro.TextMeshProUGUI m_txtLv;
    Text m_txtProbability;
    Text m_txtNum;
    TButton m_btnSell;
    TButton m_btnEquip;
    TButton m_btnUnLoad;

    /// <summary>
    /// Set by InitView and read later by the sell handler to look up the sell price.
    /// </summary>
    private int m_treasureTypeId;

    // 单例
    public static TreasureDetailView instance;
    /// <summary>
    /// Lazily loads the prefab, adds this component to it and binds the widgets, so BindWidgets
    /// runs once per created instance.
    /// </summary>
    public static TreasureDetailView Instance
    {
        get
        {
            if (instance == null)
            {
                string path = PathUtil.GetUIPath("UI_Details2");
                var obj = PathUtil.GetAb2Obj<GameObject>(path);
                instance = obj.AddComponent<TreasureDetailView>();
                instance.BindWidgets();
            }

            return instance;
        }
    }

    /// <summary>
    /// Order matters: Data must be set before InitView reads it, and the layout is reset before
    /// AdaptPos places the card.
    /// </summary>
    public void Open(object Data,Transform parentTrans)
    {
        this.Data = Data;
        this.parentTrans = parentTrans;
        Reset();
        InitView();
        AdaptPos();
        Show();
    }

    void Reset()
    {
        // Without a parent the card goes under the message root.
        if (parentTrans != null)
            transform.SetParent(parentTrans);
        else
            transform.SetParent(UIRoot.Instance.messageRoot);

        transform.localPosition = Vector3.zero;
        // Restores the stored original scale and size so each opening starts from the same layout.
        rectTrans.localScale = srcScale;
        rectTrans.sizeDelta = srcSize;
    }

    /// <summary>
    /// Does nothing if the card was never created, so closing does not force the prefab to load.
    /// </summary>
    public static void Close()
    {
        if (instance != null)
        {
            instance.Hide();
        }
    }

    /// <summary>
    /// Chooses the arrow's side from where the pointer sits in the viewport, then puts the card's
    /// pivot on that edge so the card extends away from the arrow.
    /// </summary>
    protected override void AdaptPos()
    {
        RectTransform itemRect = m_itemRoot as RectTransform;
        Vector3 mousePos = Input.mousePosition;
        Vector3 viewportPos = m_camera.ScreenToViewportPoint(mousePos);
        Vector3 rootOffset = Vector3.zero;
        Vector2 pivot = Vector2.zero;
        Vector3 arrowOffset = Vector3.zero;
        Transform arrow = null;

        // The top fifth of the screen is checked first, then the bottom fifth, then the left or
        // right half. E.g. a pointer at viewport (0.3, 0.9) gives the Up arrow and pivot (0.3, 1),
        // so the card's top edge sits 13 units below an arrow moved 30 units under the pointer.
        if (viewportPos.y > 0.8)
        {
            arrowOffset = new Vector3(0f, -30f, 0f);
            pivot = new Vector2(viewportPos.x, 1f);
            arrow = GetArrow(enOrientation.Up);
            rootOffset = new Vector3(0f, -13f, 0f);
        }
        else if (viewportPos.y < 0.2f)
        {
            arrowOffset = new Vector3(0f, 30f, 0f);
            pivot = new Vector2(viewportPos.x, 0f);
            arrow = GetArrow(enOrientation.Down);
            rootOffset = new Vector3(0f, 7f, 0f);
        }
        else if (viewportPos.x < 0.5f)
        {
            // In the middle band the horizontal half decides, and a pivot x of 0 or 1 makes the
            // card extend toward the screen centre.
            arrow = GetArrow(enOrientation.Left);
            rootOffset = new Vector3(14f, 0f, 0f);
            pivot = new Vector2(0f, viewportPos.y);
            arrowOffset = new Vector3(30f, 0f, 0f);
        }
        else
        {
            arrow = GetArrow(enOrientation.Right);
            rootOffset = new Vector3(-6.5f, 0f, 0f);
            pivot = new Vector2(1f, viewportPos.y);
            arrowOffset = new Vector3(-30f, 0f, 0f);
        }

        // The arrow is first put at the pointer's world position, then nudged in local space, and
        // the card root is placed relative to that final arrow position.
        arrow.position = m_camera.ScreenToWorldPoint(Input.mousePosition);
        arrow.localPosition = arrow.localPosition + arrowOffset;
        itemRect.pivot = pivot;
        m_itemRoot.localPosition = arrow.localPosition + rootOffset;
    }

    void BindWidgets()
    {
        TButton btnMask = transform.Get<TButton>("img_bg_mask");
        // Tapping the background mask closes the card.
        btnMask.onClick.AddListener(() => Hide());

        m_panPreviewBg = transform.Get<Transform>("img_bg_details");
        m_panPreviewAttr = transform.Get<Transform>("img_bg_6");
        m_txtPreviewAttrArray[0] = m_panPreviewAttr.Get<Text>("txt_treasure_explan");
        m_txtPreviewAttrArray[1] = m_panPreviewAttr.Get<Text>("txt_treasure_explan1");

        Transform imgBg2 = transform.Get<Transform>("img_bg_5");
        m_imgBg = transform.Get<Image>("img_bg_icon");
        m_imgIcon = transform.Get<Image>("img_icon");
        m_imgAdvanced = transform.Get<Image>("img_icon_advanced");
        m_txtName = transform.Get<TMPro.TextMeshProUGUI>("txt_name_treasure");
        m_txtLvNum = transform.Get<TMPro.TextMeshProUGUI>("txt_lv_num");
        m_txtLv = transform.Get<TMPro.TextMeshProUGUI>("txt_lv_treasure");
        m_txtProbability = imgBg2.Get<Text>("txt_Probability");
        m_txtNum = imgBg2.Get<Text>("txt_num");
        m_txtDesc = imgBg2.Get<Text>("txt_treasure_explan");
        // Fetched once here and captured by all three button handlers.
        TreasureProxy treasureProxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;

        m_btnSell = transform.Get<TButton>("btn_sell");
        m_btnSell.onClick.AddListener(() =>
        {
            string openFromUIName = "UI_Details2";

            // Both times are converted to local dates, so the check is by calendar day, not by a
            // 24-hour span; the stored time comes from MessageBoxView's toggle under the same key.
            string curTime = TimeHelper.GetLocalDateTimeFromUtc(TJTimeMgr.Instance.GetServerTime()).ToString("yyyy-MM-dd");
            string lastTime = TimeHelper.GetLocalDateTimeFromUtc(SettingUtil.GetLastUnautoTipsTime(openFromUIName)).ToString("yyyy-MM-dd");
            bool sameDay = curTime == lastTime;

            TreasureData curData = (TreasureData)Data;
            // Same day as the opted-out toggle: sell right away without asking.
            if (sameDay)
            {
                treasureProxy.TreasureSellReq(curData.vo.type);
                Hide();
            }
            else
            {
                var cfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
                // Uses the type id cached by InitView to show the sell coin value in the prompt.
                var treasureCfg = cfgProxy.Cfg.treasure.GetTreasureItem(m_treasureTypeId);
                MessageBoxCallback cb = new MessageBoxCallback
                {
                    title = I18nCfg.GetI18nWithLang("txt_sell_treasure"),
                    content = string.Format(I18nCfg.GetI18nWithLang("txt_sell_treasure_coin"), treasureCfg.sell_coin),
                    hasTog = true,
                    openFromUIName = "UI_Details2",
                    leftBtnCb = () => { },
                    rightBtnCb = () =>
                    {
                        // Only confirming sends the sale; the cancel callback is empty.
                        treasureProxy.TreasureSellReq(curData.vo.type);
                    },
                };

                // The detail card hides as the confirmation opens.
                UIMgr.Instance.Show<MessageBoxView>(cb);
                Hide();
            }
        });

        m_btnEquip = transform.Get<TButton>("btn_equip");
        m_btnEquip.onClick.AddListener(() =>
        {
            var treasureData = (TreasureData)Data;
            treasureProxy.TreasureEquipReq(treasureData.vo.type);
            Hide();
        });

        m_btnUnLoad = transform.Get<TButton>("btn_unload");
        m_btnUnLoad.onClick.AddListener(() =>
        {
            var treasureData = (TreasureData)Data;
            treasureProxy.TreasureUnLoadReq(treasureData.vo.type);
            Hide();
        });
    }

    void InitView()
    {
        // The config item, quality and preview are found by the treasure's type id; vo is a second
        // lookup by the item's type_id, used for the name, the description and the type-2 range.
        TreasureData treasureData = Data as TreasureData;
        ServCfgProxy cfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        TreasureCfgVo treasureCfg = cfgProxy.Cfg.treasure;

        int coin_min = 0;
        int coin_max = 0;

        m_treasureTypeId = treasureData.vo.treasure.treasureTypeId;

        TreasureItemCfgVo treasureItem = cfgProxy.Cfg.treasure.GetTreasureItem(m_treasureTypeId);
        TreasureVo vo = TreasureCfg.GetTreasureByType(treasureItem.type_id);

        TreasureEquipInfo info = treasureData.vo;
        TreasureItemCfgVo curItem = treasureCfg.GetTreasureItem(info.treasure.treasureTypeId);
        // Null when the treasure is already at its top quality, which is the only case that shows
        // the attribute preview.
        var nextQualityTreasureItem = treasureCfg.GetNextQualityTreasureItem(curItem.type_id, curItem.rarity, curItem.sub_rarity);
        int level = 1;
        // Treasures with an exLevel above 0 use the evolved effect chance.
        int effect_chance = info.treasure.exLevel > 0 ? treasureItem.evolve.effect_chance : treasureItem.effect_chance;

        RectTransform imgBg = m_panPreviewBg.GetComponent<RectTransform>();
        // Background height starts at 527, loses 108 when the preview is hidden and 107 when the
        // buttons are hidden; e.g. another player's treasure that still has a higher quality ends
        // at 527 - 108 - 107 = 312.
        float maxSize = 527f;

        m_imgAdvanced.gameObject.SetActive(info.treasure.exLevel > 0);
        if (nextQualityTreasureItem != null)
        {
            maxSize -= 108;
            m_panPreviewAttr.gameObject.SetActive(false);
        }
        else
        {
            m_panPreviewAttr.gameObject.SetActive(true);
            // No rolled attributes yet: both lines show the random placeholder.
            if (info.treasure.attr.Count == 0)
            {
                m_txtPreviewAttrArray[0].gameObject.SetActive(true);
                m_txtPreviewAttrArray[1].gameObject.SetActive(true);
                UIHelper.SetText(m_txtPreviewAttrArray[0], I18nCfg.GetI18n("txt_random_attr"));
                UIHelper.SetText(m_txtPreviewAttrArray[1], I18nCfg.GetI18n("txt_random_attr"));
            }
            else
            {
                m_txtPreviewAttrArray[0].gameObject.SetActive(false);
                m_txtPreviewAttrArray[1].gameObject.SetActive(false);
                for (int i = 0; i < info.treasure.attr.Count; i++)
                {
                    ExAttr item = info.treasure.attr[i];
                    LanguageVo desc = MultLanguageUtil.Format(TreasureCfg.GetAttr(item.attrType), item.attrValue);
                    m_txtPreviewAttrArray[i].gameObject.SetActive(true);
                    UIHelper.SetText(m_txtPreviewAttrArray[i], desc);
                }
            }
        }


        LanguageVo str = new LanguageVo();
        // A level of 0 is shown as level 1.
        if (info.level != 0)
            level = info.level;
        
        // Type 1 shows a coin range, type 2 an item value range and any other type an experience
        // range, each for the current level.
        if (treasureItem.type_id == 1)
        {
            TreasureEquipVo1 type1 = cfgProxy.Cfg.treasure.GetType1(level);
            coin_min = type1.coin_min;
            coin_max = type1.coin_max;
            str = I18nCfg.GetI18n("txt_coin_num2");
        }
        else if (treasureItem.type_id == 2)
        {
            TreasureMaxMin obj = TreasureCfg.GetMaxMin(vo, level);
            coin_min = obj.min;
            coin_max = obj.max;
            str = I18nCfg.GetI18n("txt_item_value");
        }
        else
        {
            TreasureEquipVo3 type3 = cfgProxy.Cfg.treasure.GetType3(level);
            coin_min = type3.exp_min;
            coin_max = type3.exp_max;
            str = I18nCfg.GetI18n("txt_exp");
        }


        m_imgBg.sprite = AtlasUtil.GetCommonImage("img_quality_color" + treasureItem.rarity);
        m_imgIcon.sprite = TreasureCfg.GetTreasureSprite(treasureItem.type_id, treasureItem.rarity);

        LanguageVo name = new LanguageVo(level.ToString(), level.ToString(), level.ToString(), level.ToString());
        LanguageVo lvName = new LanguageVo("Lv." + level.ToString(), "Lv." + level.ToString(), "Lv." + level.ToString(), "Lv." + level.ToString());
        UIHelper.SetText(m_txtName, TreasureCfg.GetName(vo));
        UIHelper.SetText(m_txtLvNum, name);
        UIHelper.SetText(m_txtLv, lvName);
        UIHelper.SetText(m_txtDesc, TreasureCfg.GetDesc(vo));
        // Integer division drops the remainder: a stored chance of 2550 is shown as 25.
        UIHelper.SetText(m_txtProbability, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_probability"), (effect_chance / 100)));
        // Only the first language slot holds the format; the result is appended to the type label,
        // e.g. min 10 and max 20 give the label followed by the coloured range 10-20.
        LanguageVo tempNum = MultLanguageUtil.Format(new LanguageVo("：<color=#ce6d19>{0}-{1}</color>", string.Empty, string.Empty, string.Empty), coin_min, coin_max);
        LanguageVo txt = MultLanguageUtil.Append(str, tempNum);
        UIHelper.SetText(m_txtNum, txt);

        // Actions show only for the player's own treasure: opened from the bag it shows sell and
        // equip, from any other own source except Other only unload; from Other, or for someone
        // else's treasure, all three hide and the panel shrinks.
        if (treasureData.isSelf)
        {
            if (treasureData.openFrom == enTreasureOpenFrom.Other)
            {
                m_btnSell.gameObject.SetActive(false);
                m_btnEquip.gameObject.SetActive(false);
                m_btnUnLoad.gameObject.SetActive(false);
                maxSize -= 107f;
            }
            else
            {
                m_btnSell.gameObject.SetActive(treasureData.openFrom == enTreasureOpenFrom.Bag);
                m_btnEquip.gameObject.SetActive(treasureData.openFrom == enTreasureOpenFrom.Bag);
                m_btnUnLoad.gameObject.SetActive(treasureData.openFrom != enTreasureOpenFrom.Bag);
            }
        }
        else
        {
            m_btnSell.gameObject.SetActive(false);
            m_btnEquip.gameObject.SetActive(false);
            m_btnUnLoad.gameObject.SetActive(false);
            maxSize -= 107f;
        }

        // Width is kept; only the height shrinks by the hidden sections.
        imgBg.sizeDelta = new Vector2(imgBg.sizeDelta.x, maxSize);
    }
}
