/*
 * Shows the rewards from opening a box as pages of reward cards. Active reads the reward list from
 * the view's Data and passes it to ShowResultBagItem. That method clones a hidden page template
 * and a hidden item template, with three entries per page. The clones it tracks go into
 * m_resultItemList, so clearResultItemList can tear down the previous result. The clear runs at
 * the start of each fill and again on Hide, which first sends a close notification and finishes
 * with the base Hide.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class BoxResultView : UIView
{
    /// <summary>
    /// Both templates are found in Awake and stay hidden; only their clones are ever shown.
    /// </summary>
    Transform m_rewardPageTemplate;
    Transform m_rewardItemTemplate;
    /// <summary>
    /// Clones to destroy on the next clear: every page, plus the cards made for non-stackable
    /// items. Single cards are not listed; they go away with their page.
    /// </summary>
    List<Transform> m_resultItemList = new List<Transform>();

    public BoxResultView() : base(UIType.Normal,UIMode.HideOther,UICollider.None)
    {
        UIName = "UIBagBoxResult";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    public void clearResultItemList()
    {
        foreach (var v in m_resultItemList)
        {
            // Detaching first takes the clone out of its layout at once, since Destroy only takes
            // effect at the end of the frame.
            v.SetParent(null);
            GameObject.Destroy(v.gameObject);
        }
        m_resultItemList.Clear();
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);

        m_rewardPageTemplate = GoHelper.Get<Transform>(transform, "page");
        m_rewardItemTemplate = GoHelper.Get<Transform>(m_rewardPageTemplate, "item");

        // Templates start inactive so they take no space in the layout; each clone is activated
        // explicitly.
        m_rewardPageTemplate.gameObject.SetActive(false);
        m_rewardItemTemplate.gameObject.SetActive(false);

        Button but_back = GoHelper.Get<Button>(transform, "but_back");
        but_back.onClick.AddListener(Hide);
    }

    public override void Active()
    {
        base.Active();
        // Data must hold a List<RewardVo>; anything else casts to null and the view shows no
        // entries.
        ShowResultBagItem(GetRewardList());
    }

    public override void Hide()
    {
        AppFacade.Instance.SendNotification("ui_close_box_result");
        clearResultItemList();
        base.Hide();
    }

    public void ShowResultBagItem(List<RewardVo> list)
    {
        // Clearing first makes a repeated call replace the previous result; a null or empty list
        // then leaves the view empty.
        clearResultItemList();

        if (null == list || list.Count <= 0) return;

        ServCfgProxy proxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;

        int currentCount = 0;
        int currentPage = 0;
        // Entries per page. Example: four stackable or non-item rewards A, B, C, D give page one
        // A, B, C (centered) and page two D (left-aligned), because the fourth pass finds
        // currentCount at 3.
        int maxCount = 3;

        // Stays null until the first valid reward, so rewards that are skipped never produce an
        // empty page.
        Transform current_node = null;

        // A full page gets a new, left-aligned page after it.
        void NextPageIfFull()
        {
            if (currentCount >= maxCount)
            {
                currentCount = 0;
                current_node = GameObject.Instantiate(m_rewardPageTemplate);
                current_node.SetParent(m_rewardPageTemplate.parent);
                current_node.gameObject.SetActive(true);
                current_node.localScale = Vector3.one;
                current_node.localPosition = Vector3.zero;
                currentPage++;

                m_resultItemList.Add(current_node);

                var gridLayout = current_node.GetComponent<GridLayoutGroup>();
                gridLayout.childAlignment = TextAnchor.MiddleLeft;
            }
        }

        foreach(var v in list)
        {
            ItemGeneralVo itemGeneralVo = ItemUtil.GetItemGeneralVo(ObjectUtil.RewardVo2RewardCfgVo(v));
            // Rewards with no general item data are logged and skipped without using a slot.
            if (null == itemGeneralVo)
            {
                Debug.LogFormat("Item Result: Invalid type_id = {0}", v.typeId);
                continue;
            }

            if (null == current_node)
            {
                currentCount = 0;
                current_node = GameObject.Instantiate(m_rewardPageTemplate);
                current_node.SetParent(m_rewardPageTemplate.parent);
                current_node.gameObject.SetActive(true);
                current_node.localScale = Vector3.one;
                current_node.localPosition = Vector3.zero;
                currentPage++;

                m_resultItemList.Add(current_node);

                var gridLayout = current_node.GetComponent<GridLayoutGroup>();
                gridLayout.childAlignment = TextAnchor.MiddleCenter;
            }

            // Checked once per reward before any card is added, so a reward that follows a full
            // page starts a new page.
            NextPageIfFull();

            if (v.type == ItemConst.RewardType_Item)
            {
                var _itemCfgVo = proxy.GetItem(v.typeId.ToString());
                // Stackability decides between one card per unit and a single card that carries
                // the full quantity.
                if (!_itemCfgVo.stackable)
                {
                    // Every unit increases the count, and page overflow is checked per unit, so
                    // one non-stackable reward can continue onto following pages.
                    for (int i = 0; i < v.quantity; ++i)
                    {
                        NextPageIfFull();
                        Transform item_node = GameObject.Instantiate(m_rewardItemTemplate);
                        GoHelper.Add<BagResultView>(item_node);

                        var _itemView = item_node.GetComponent<BagResultView>();
                        _itemView.Name = itemGeneralVo.Name;
                        _itemView.Desc = itemGeneralVo.Desc;
                        _itemView.Icon = itemGeneralVo.GetIconSprite();
                        _itemView.Rarity = itemGeneralVo.Rarity;
                        // Each card stands for one unit. Example: quantity 5 on an empty first
                        // page fills it with three cards, then the check at unit four opens a
                        // second page for the last two.
                        _itemView.Num = 1;
                        _itemView.Type = v.type;

                        item_node.gameObject.SetActive(true);
                        item_node.transform.SetParent(current_node);
                        item_node.transform.localScale = m_rewardItemTemplate.localScale;
                        item_node.transform.localPosition = Vector3.zero;

                        m_resultItemList.Add(item_node);
                        currentCount++;
                    }
                    // Skips the single-card block and the increment below, since the loop already
                    // counted each unit.
                    continue;
                }
            }
            {
                // Currency, titles, other non-item types and stackable items all reach this one
                // card, which shows the whole quantity.
                Transform item_node = GameObject.Instantiate(m_rewardItemTemplate);
                GoHelper.Add<BagResultView>(item_node);

                var _itemView = item_node.GetComponent<BagResultView>();
                _itemView.Name = itemGeneralVo.Name;
                _itemView.Desc = itemGeneralVo.Desc;
                _itemView.Icon = itemGeneralVo.GetIconSprite();
                _itemView.Rarity = itemGeneralVo.Rarity;
                _itemView.Num = v.quantity;
                _itemView.Type = v.type;

                item_node.gameObject.SetActive(true);
                item_node.transform.SetParent(current_node);
                item_node.transform.localScale = m_rewardItemTemplate.localScale;
                item_node.transform.localPosition = Vector3.zero;
            }
            // One slot per reward on this path, whatever its quantity.
            currentCount++;
        }
    }

    public List<RewardVo> GetRewardList()
    {
        // Returns null when Data is unset or holds another type.
        return Data as List<RewardVo>;
    }

}
