/*
 * Drives the compound screen: a paged bag grid with four cells per page, six input slots, a target
 * preview and a confirm box. Bag counts live in a working list. Placing an item into a slot takes
 * one unit off it and asks the mediator to redraw the grid, and taking an item out puts one unit
 * back. The preview and the request both look up a formula from the slot ids. Pressing compound
 * opens the confirm box unless a saved time falls on the current server day; then the request goes
 * out at once and a four-second click gap applies.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class CompoundView : UIView
{
    /// <summary>
    /// These are the six compound slots. m_imgIcons[i] is the icon of slot i and m_selectItems[i]
    /// is the item placed in it, or null when the slot is empty; both arrays are filled by the same
    /// index.
    /// </summary>
    Image[] m_imgIcons;
    BagItemData[] m_selectItems;
    Transform m_itemContent;
    Transform m_itemTemplate;
    /// <summary>
    /// Holds the page most recently cloned by AddBagItem. Cells up to the next multiple of four are
    /// placed on it.
    /// </summary>
    Transform m_itemTemplateHold;
    /// <summary>
    /// The working bag list that slot moves edit. RemoveItem and InsertItem change its quantity
    /// strings, and the mediator redraws the grid from it.
    /// </summary>
    List<BagItemVo> m_bagItems;

    Image m_imgTargetIcon;
    Image m_imgQuestion;
    Transform m_targetBg;
    TextMeshProUGUI m_txtTargetName;
    TButton m_btnCompound;
    Image m_imgBtnCompound;

    Transform m_panTips;
    TextMeshProUGUI m_txtChance;
    //合成
    Transform m_effSuccess;
    Transform m_effFailed;

    Transform pan_box;
    Toggle m_tog;
    TextMeshProUGUI m_txtDesc;
    TextMeshProUGUI m_txtBoxChance;

    float lastClickCompoundTime = 0;
    const float clickCompoundGapTime = 4;
    bool canClickCompound;

    /// <summary>
    /// The COMMAND_COMPOUND command is registered here so that it exists before Awake sends that
    /// notification with this view.
    /// </summary>
    public CompoundView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_Composite";
        UIPath = PathUtil.GetUIPath(UIName);
        m_imgIcons = new Image[6];
        m_selectItems = new BagItemData[6];
        m_bagItems = new List<BagItemVo>();
        AppFacade.Instance.RegisterCommand("COMMAND_COMPOUND", typeof(CompoundCommand));
    }

    /// <summary>
    /// Places one cell at the running index itemCount. Indexes 0, 4, 8 and so on clone a fresh page
    /// from the template, so calls must start at 0 and run in order. For example, index 5 lands in
    /// img_bg_icon2 of the second page. The click handler keeps the bagData it was built with and
    /// places that into a slot.
    /// </summary>
    public void AddBagItem(BagItemData bagData, int itemCount)
    {
        if (itemCount % 4 == 0)
        {
            m_itemTemplateHold = UnityEngine.Object.Instantiate(m_itemTemplate);
            m_itemTemplateHold.gameObject.SetActive(true);
            m_itemTemplateHold.SetParent(m_itemContent);
            m_itemTemplateHold.localScale = Vector3.one;
        }

        ItemGeneralVo itemVo = ItemUtil.GetItemGeneralVo(bagData.typeId);
        Transform itemItemTemp = GoHelper.Get<Transform>(m_itemTemplateHold, "img_bg_icon" + (itemCount % 4 + 1));
        Image imgIcon = GoHelper.Find<Image>(itemItemTemp, "img_icon_2");
        TextMeshProUGUI txtNum = GoHelper.Find<TextMeshProUGUI>(itemItemTemp, "txt_icon_num");

        Button btn = itemItemTemp.GetComponent<Button>();
        btn.onClick.AddListener(() =>
        {
            MgrHelper.Sound.PlayOnClick();                    
            AddSelectItem(bagData);
        });

        imgIcon.gameObject.SetActive(true);
        imgIcon.sprite = itemVo.GetIconSprite();
        txtNum.text = bagData.num.ToString();
    }

    /// <summary>
    /// Clones a page and blanks its four cells. These padding pages get no click handlers.
    /// </summary>
    public void AddEmptyPage()
    {
        Transform pageRoot = UnityEngine.Object.Instantiate(m_itemTemplate);
        pageRoot.gameObject.SetActive(true);
        pageRoot.SetParent(m_itemContent);
        pageRoot.localScale = Vector3.one;
        DealWithPage(pageRoot);
    }


    /// <summary>
    /// Removes the grid pages. The template is not among them because BindWidgets moved it under
    /// the template root.
    /// </summary>
    public void ClearItem()
    {
        GoHelper.ClearChild(m_itemContent);
    }

    /// <summary>
    /// Clears the working list and refills it with a new BagItemVo built from each given entry.
    /// </summary>
    public void SetBagItems(List<BagItemVo> bagItems)
    {
        m_bagItems.Clear();
        foreach (BagItemVo vo in bagItems)
        {
            BagItemVo newVo = new BagItemVo(vo);
            m_bagItems.Add(newVo);
        }
    }

    /// <summary>
    /// Sorts the working list in place by numeric type id, so "102" comes before "1001", and
    /// returns the list itself. Each type id must parse as an int.
    /// </summary>
    public List<BagItemVo> GetBagItems()
    {
        m_bagItems.Sort((left, right) =>
        {
            return int.Parse(left.typeId) - int.Parse(right.typeId);
        });
        return m_bagItems;
    }

    /// <summary>
    /// Empties all six slots and hides their icons without giving the items back to the working
    /// list, then refreshes the preview to its no-match state. The callers follow it with a bag
    /// reload from ItemProxy.
    /// </summary>
    public void ResetSelectItems()
    {
        for (int i = 0; i < m_selectItems.Length; i++)
        {
            m_selectItems[i] = null;
        }
        for (int i = 0; i < m_imgIcons.Length; i++)
        {
            m_imgIcons[i].gameObject.SetActive(false);
        }
        ShowTargetItem();
    }

    public void SetEffSuccessActive(bool isActive)
    {
        m_effSuccess.gameObject.SetActive(isActive);
    }

    public void SetEffFailedActive(bool isActive)
    {
        m_effFailed.gameObject.SetActive(isActive);
    }

    //Private

    void DealWithPage(Transform page)
    {
        for (int i = 1; i <= 4; ++i)
        {
            Transform itemItemTemp = GoHelper.Get<Transform>(page, "img_bg_icon" + i);
            Image imgIcon = GoHelper.Find<Image>(itemItemTemp, "img_icon_2");
            TextMeshProUGUI txtNum = GoHelper.Find<TextMeshProUGUI>(itemItemTemp, "txt_icon_num");
            imgIcon.gameObject.SetActive(false);
            txtNum.text = string.Empty;
        }
    }

    /// <summary>
    /// Collects the type ids of filled slots in slot order. It skips empty slots and keeps repeats,
    /// so three copies of one item give three equal ids; this list is the key for the formula
    /// lookup.
    /// </summary>
    List<int> GetSelectItemIds()
    {
        List<int> items = new List<int>();
        for (int i = 0; i < m_selectItems.Length; i++)
        {
            BagItemData curSelectItem = m_selectItems[i];
            if (curSelectItem != null)
            {
                items.Add(int.Parse(curSelectItem.typeId));
            }
        }
        return items;
    }

    int GetOneSelectItemId()
    {
        for (int i = 0; i < m_selectItems.Length; i++)
        {
            BagItemData curSelectItem = m_selectItems[i];
            if (curSelectItem != null)
            {
                return int.Parse(curSelectItem.typeId);
            }
        }
        return 0;
    }

    BagItemVo GetBagItem(string typeId)
    {
        foreach (BagItemVo vo in m_bagItems)
        {
            if (vo.typeId == typeId)
            {
                return vo;
            }
        }
        return null;
    }

    BagItemVo GetLowLvBagItem()
    {
        BagItemVo lowItem = null;
        foreach (BagItemVo vo in m_bagItems)
        {
            int curLv = int.Parse(vo.typeId) % 100;
            int curQty = int.Parse(vo.quantity);
            if (lowItem == null && curQty >= 2)
            {
                lowItem = vo;
            }
            if (lowItem != null && curQty >= 2)
            {
                int lowLv = int.Parse(lowItem.typeId) % 100;
                int lowLvQty = int.Parse(lowItem.quantity);
                if (curQty >= 6)
                { //当前合成的话至少可合成一次
                    if (lowLvQty < 6)
                    {
                        lowItem = vo;
                    }
                    else
                    {
                        if (lowLv > curLv)
                        {
                            lowItem = vo;
                        }
                    }
                }
                else
                {
                    if (lowLvQty < 6 && lowLv > curLv)
                    {
                        lowItem = vo;
                    }
                }
            }
        }
        return lowItem;
    }

    /// <summary>
    /// Puts the item into the first empty slot. When all six slots are full it only shows a tip.
    /// Otherwise it refreshes the preview, takes one unit of that type off the working list and
    /// asks the mediator to redraw the grid.
    /// </summary>
    void AddSelectItem(BagItemData item)
    {
        bool hasSpace = false;
        for (int i = 0; i < m_selectItems.Length; i++)
        {
            if (m_selectItems[i] == null)
            {
                ItemGeneralVo itemVo = ItemUtil.GetItemGeneralVo(item.typeId);
                m_selectItems[i] = item;
                m_imgIcons[i].gameObject.SetActive(true);
                m_imgIcons[i].sprite = itemVo.GetIconSprite();
                hasSpace = true;
                break;
            }
        }
        if (!hasSpace)
        {
            TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_place_full"));
            return;
        }
        ShowTargetItem();
        RemoveItem(item.typeId);

        AppFacade.Instance.SendNotification("VIEW_COMPOUND_UPDATE_BAG");
    }

    /// <summary>
    /// Updates the target preview, which needs at least two placed items and a matching formula.
    /// With a match it shows the first reward's icon, its name followed by " *n" when the reward
    /// quantity is 1 or more, and the chance. The chance is divided by 100 in integer arithmetic,
    /// so 2550 shows 25%. Without a match the question mark shows and the compound button gets the
    /// gray material.
    /// </summary>
    void ShowTargetItem()
    {
        bool isMatch = false; 
        List<int> selectItems = GetSelectItemIds();
        if (selectItems.Count >= 2)
        {
            ServCfgProxy serCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
            ItemFormulaServVo servVo = serCfgProxy.Cfg.item_formula.GetItemFormula(selectItems);
            if (servVo != null)
            {
                ItemGeneralVo itemVo = ItemUtil.GetItemGeneralVo(servVo.reward[0]);
                m_imgTargetIcon.sprite = itemVo.GetIconSprite();

                int rewardItemCount = servVo.reward[0].quantity;
                if (rewardItemCount >= 1)
                {
                    UIHelper.SetText(m_txtTargetName, MultLanguageUtil.AppendStr(itemVo.Name, " *" + rewardItemCount.ToString()));
                }
                else
                {
                    UIHelper.SetText(m_txtTargetName, itemVo.Name);
                }
                UIHelper.SetText(m_txtChance, string.Format("{0}%", servVo.chance / 100));

                isMatch = true;
            }
        }
        m_panTips.gameObject.SetActive(isMatch);
        m_imgQuestion.gameObject.SetActive(!isMatch);
        m_imgTargetIcon.gameObject.SetActive(isMatch);
        m_targetBg.gameObject.SetActive(isMatch);
        m_imgBtnCompound.material = isMatch ? null : PathUtil.GetGrayMaterial();
    }

    /// <summary>
    /// Gives one unit back to the working list. An entry of the same type has its quantity string
    /// raised by one, for example "2" to "3". Otherwise the item's num is set to 1 and a new entry
    /// is built from it.
    /// </summary>
    void InsertItem(BagItemData bagItem)
    {
        bool alreadyExist = false;

        foreach (BagItemVo vo in m_bagItems)
        {
            if (vo.typeId == bagItem.typeId)
            {
                int itemCount = int.Parse(vo.quantity);
                vo.quantity = (itemCount + 1).ToString();

                alreadyExist = true;
                break;
            }
        }

        if (alreadyExist == false)
        {
            bagItem.num = 1;
            BagItemVo newVo = new BagItemVo(bagItem);
            m_bagItems.Add(newVo);
        }
    }

    /// <summary>
    /// Takes one unit of the type off the working list. A quantity of "1" removes the entry, and a
    /// higher count is lowered by one. The break right after Remove ends the loop, so the list is
    /// not enumerated again after it changes. An unknown type id changes nothing.
    /// </summary>
    void RemoveItem(string typeId)
    {
        foreach (BagItemVo vo in m_bagItems)
        {
            if (vo.typeId == typeId)
            {
                int itemCount = int.Parse(vo.quantity);
                if (itemCount == 1)
                {
                    m_bagItems.Remove(vo);
                }
                else
                {
                    itemCount--;
                    vo.quantity = itemCount.ToString();
                }
                break;
            }
        }
    }

    /// <summary>
    /// Loads the confirm box on first use, parents it under this view and binds its widgets once;
    /// later calls reuse it. It then fills the description and the whole-percent chance from the
    /// formula for the current slots. That formula must exist, and OnClickCompound calls this only
    /// after finding one.
    /// </summary>
    void ShowPanBox()
    {
        if (pan_box == null)
        {
            string path = PathUtil.GetUIPath("UI_CompositeDecided");
            pan_box = PathUtil.GetAb2Obj<GameObject>(path, true).transform;
            pan_box.SetParent(transform);
            pan_box.localScale = Vector3.one;
            pan_box.localPosition = Vector3.zero;
            BindPanBoxWidgets();
        }
        pan_box.gameObject.SetActive(true);

        List<int> selectItems = GetSelectItemIds();
        ServCfgProxy serCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        ItemFormulaServVo servVo = serCfgProxy.Cfg.item_formula.GetItemFormula(selectItems);

        int chance = servVo.chance / 100;
        ItemGeneralVo itemVo = ItemUtil.GetItemGeneralVo(servVo.reward[0]);
        UIHelper.SetText(m_txtDesc, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_compound"), itemVo.Name));
        UIHelper.SetText(m_txtBoxChance, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_chance"), chance.ToString()));
    }

    /// <summary>
    /// The toggle is set off only when the box is first bound, so it keeps its state across later
    /// showings. The left button just closes the box; the right one runs the same request path as a
    /// direct compound.
    /// </summary>
    void BindPanBoxWidgets()
    {
        TButton btnLeft = GoHelper.Get<TButton>(pan_box, "btn_left");
        Button btnRight = GoHelper.Get<Button>(pan_box, "btn_right");
        m_tog = GoHelper.Get<Toggle>(pan_box, "tog_tips");
        m_tog.isOn = false;
        m_txtDesc = GoHelper.Get<TextMeshProUGUI>(pan_box, "txt_short");
        m_txtBoxChance = GoHelper.Get<TextMeshProUGUI>(pan_box, "txt_success_rate");

        btnLeft.onClick.AddListener(() =>
        {
            SetPanBoxActive(false);
        });
        btnRight.onClick.AddListener(() =>
        {
            SendCompoundReq();
        });
    }

    void SetPanBoxActive(bool isActive)
    {
        if (pan_box != null)
        {
            pan_box.gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// Checks again for two or more items and a matching formula before sending. On success the box
    /// closes, and if the toggle is on the server time is saved, which later lets OnClickCompound
    /// skip the box. On either failure a tip shows and the callback runs at once; on success the
    /// callback goes to the proxy instead.
    /// </summary>
    void SendCompoundReq(Action callback = null)
    {
        CompoundProxy proxy = AppFacade.Instance.RetrieveProxy(CompoundProxy.NAME) as CompoundProxy;
        List<int> selectItems = GetSelectItemIds();
        if (selectItems.Count >= 2)
        {
            ServCfgProxy serCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
            ItemFormulaServVo servVo = serCfgProxy.Cfg.item_formula.GetItemFormula(selectItems);
            if (servVo != null)
            {
                proxy.ItemCompoundReq(servVo.id, selectItems, callback);
                SetPanBoxActive(false);
                if (m_tog != null && m_tog.isOn)
                {
                    SettingUtil.SetCompoundTime(TJTimeMgr.Instance.GetServerTime());
                }
            }
            else
            {
                TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_formula_not_exist"));
                callback?.Invoke();
            }
        }
        else
        {
            TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_two_more"));
            callback?.Invoke();
        }
    }

    private void OnClictPut()
    {
        int oneItem = GetOneSelectItemId();
        if (oneItem == 0)
        { //没有选择任何材料，默认放上低级材料
            BagItemVo vo = GetLowLvBagItem();
            if (vo == null)
            {
                TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_no_item_place"));
            }
            else
            {
                int addCount = Mathf.Min(6, int.Parse(vo.quantity));
                BagItemData itemData = new BagItemData(vo);
                for (int i = 0; i < addCount; i++)
                {
                    AddSelectItem(itemData);
                }
            }
        }
        else
        {
            List<int> selectItems = GetSelectItemIds();
            if (selectItems.Count >= 6)
            {
                TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_place_full"));
            }
            else
            {
                BagItemVo vo = GetBagItem(oneItem.ToString());
                if (vo == null)
                {
                    TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_no_item_place"));
                }
                else
                {
                    int hasPlaceCount = selectItems.Count;
                    int emptyPlaceCount = 6 - hasPlaceCount;
                    int addCount = Mathf.Min(emptyPlaceCount, int.Parse(vo.quantity));
                    BagItemData itemData = new BagItemData(vo);
                    for (int i = hasPlaceCount; i < hasPlaceCount + addCount; i++)
                    {
                        AddSelectItem(itemData);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Here is a trace of the gate. Active sets canClickCompound to true, so clicks pass and only
    /// record the time. After a request is sent without the box, canClickCompound is false. A click
    /// 2 seconds later then returns at once, while a click 5 seconds later sets the flag true again
    /// and continues. Every click that passes the gate records the time, including clicks that end
    /// in a tip.
    /// </summary>
    void OnClickCompound()
    {
        if (!canClickCompound)
        {
            if ((Time.time - lastClickCompoundTime) < clickCompoundGapTime)
            {//靠带该次操作与上次发起时间间隔大于限定时间间隔值 
                return;
            }
            else
            {
                canClickCompound = true;
            }
        }
        lastClickCompoundTime = Time.time;


        CompoundProxy proxy = AppFacade.Instance.RetrieveProxy(CompoundProxy.NAME) as CompoundProxy;
        List<int> selectItems = GetSelectItemIds();
        if (selectItems.Count == 0)
        {
            TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_put_item"));
        }
        else if (selectItems.Count == 1)
        {
            TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_two_more"));
        }
        else
        {
            ServCfgProxy serCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
            ItemFormulaServVo servVo = serCfgProxy.Cfg.item_formula.GetItemFormula(selectItems);
            if (servVo != null)
            {
                int lastCompoundTime = SettingUtil.GetCompoundTime();
                // The box is skipped only when a saved time is on the same calendar day as the
                // server time.
                if (lastCompoundTime > 0)
                {
                    int day = TimeHelper.GetCalendarDay(TJTimeMgr.Instance.GetServerTime(), lastCompoundTime);
                    if (day == 0)
                    {
                        // Clearing the flag arms the four-second gate against the next click,
                        // because this path sends with no confirmation.
                        canClickCompound = false;
                        SendCompoundReq();
                    }
                    else
                    {
                        ShowPanBox();
                    }
                }
                else
                {
                    ShowPanBox();
                }
            }
            else
            {
                TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_formula_not_exist"));
            }
        }
    }

    /// <summary>
    /// Empties the slots and reloads the bag from ItemProxy, which restores every placed item at
    /// once. With nothing placed it only shows a tip.
    /// </summary>
    void OnClickOff()
    {
        List<int> selectItems = GetSelectItemIds();
        if (selectItems.Count == 0)
        {
            TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_no_item_off"));
            return;
        }
        ResetSelectItems();
        AppFacade.Instance.SendNotification("VIEW_COMPOUND_INIT_VIEW");
    }

    void OnClickHelp()
    {
        SingletonMonoBehaviour<UIMgr>.Instance.Show<CompoundHelpView>();
    }

    /// <summary>
    /// The notification goes out before base.Awake and hands this view to the command registered in
    /// the constructor.
    /// </summary>
    public override void Awake(UnityEngine.GameObject go)
    {
        AppFacade.Instance.SendNotification("COMMAND_COMPOUND", this);
        base.Awake(go);
        go.AddComponent<ScreenSafeAreaAdapter>();
        BindWidgets();
    }

    /// <summary>
    /// The page template is blanked, hidden and moved under the template root before the grid
    /// content is cleared. This order keeps the template out of the children that the clear
    /// removes, so AddBagItem still has it to clone.
    /// </summary>
    private void BindWidgets()
    {
        m_itemContent = GoHelper.Get<Transform>(this.transform, "content_material");
        m_itemTemplate = GoHelper.Get<Transform>(m_itemContent, "pan_item_material_1");
        DealWithPage(m_itemTemplate);
        m_itemTemplate.gameObject.SetActive(false);
        m_itemTemplate.SetParent(varBridge.ViewTemplateRoot);
        GoHelper.ClearChild(m_itemContent);

        Transform synthesizer = GoHelper.Get<Transform>(this.transform, "node_synthesizer");
        for (int i = 0; i < 6; ++i)
        {
            Transform itemItemTemp = GoHelper.Get<Transform>(synthesizer, "img_bg_icon" + (i + 1));
            Image imgIcon = GoHelper.Get<Image>(itemItemTemp, "img_icon_2");
            // A copy of i made in each pass, so each slot's handler reads its own index rather
            // than the loop's final value.
            int index = i;
            m_imgIcons[i] = imgIcon;
            Button btn = itemItemTemp.GetComponent<Button>();
            btn.onClick.AddListener(() =>
            {
                // Clicking a filled slot puts its item back into the working list and empties the
                // slot. When no slot is still filled, the whole bag reloads from ItemProxy;
                // otherwise the grid is redrawn from the working list. The preview refreshes last.
                if (imgIcon.gameObject.activeSelf)
                {
                    InsertItem(m_selectItems[index]);
                    imgIcon.gameObject.SetActive(false);
                    m_selectItems[index] = null;
                    List<int> selectItems = GetSelectItemIds();
                    if (selectItems.Count == 0)
                    {
                        AppFacade.Instance.SendNotification("VIEW_COMPOUND_INIT_VIEW");
                    }
                    else
                    {
                        AppFacade.Instance.SendNotification("VIEW_COMPOUND_UPDATE_BAG");
                    }
                    ShowTargetItem();
                }
            });
        }

        // The seventh cell is the target preview. Its img_icon_2 shows the result icon, and its
        // img_icon_3 is the question mark shown when no formula matches.
        Transform panItem = GoHelper.Get<Transform>(synthesizer, "img_bg_icon7");
        m_imgTargetIcon = GoHelper.Get<Image>(panItem, "img_icon_2");
        m_imgQuestion = GoHelper.Get<Image>(panItem, "img_icon_3");
        m_targetBg = GoHelper.Get<Transform>(synthesizer, "img_bg_2");
        m_txtTargetName = GoHelper.Get<TextMeshProUGUI>(m_targetBg, "txt_aftercomposite");
        m_panTips = GoHelper.Get<Transform>(synthesizer, "pan_tips");
        m_txtChance = GoHelper.Get<TextMeshProUGUI>(m_panTips, "txt_percentage");
        m_effSuccess = GoHelper.Get<Transform>(synthesizer, "par_magic_fx_success");
        m_effFailed = GoHelper.Get<Transform>(synthesizer, "par_magic_fx_fail");
        SetEffSuccessActive(false);
        SetEffFailedActive(false);

        TButton btnHelp = GoHelper.Get<TButton>(this.transform, "btn_help");
        m_btnCompound = GoHelper.Get<TButton>(this.transform, "btn_start_composite");
        m_imgBtnCompound = m_btnCompound.GetComponent<Image>();
        TButton btnOff = GoHelper.Get<TButton>(this.transform, "img_composite_10");

        btnHelp.onClick.AddListener(OnClickHelp);
        m_btnCompound.onClick.AddListener(OnClickCompound);
        btnOff.onClick.AddListener(OnClickOff);
    }

    /// <summary>
    /// Reopening clears the click gate and the slots, then asks the mediator to reload the bag.
    /// </summary>
    public override void Active()
    {
        base.Active();
        canClickCompound = true;
        ResetSelectItems();
        AppFacade.Instance.SendNotification("VIEW_COMPOUND_INIT_VIEW");
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        base.Hide();
    }
}
