/*
 * Popup that shows the rewards passed in as its Data. Awake sets up the item template and turns
 * the view's root into a close button. Active fills the list, asks the guide manager for a role
 * guide, plays the opening animation and keeps the button locked for one second. Once unlocked, it
 * plays the idle animation and closes by itself after two more seconds unless the player already
 * closed it. Closing locks the button again, triggers the currency animation, plays the closing
 * animation and, after 0.35 seconds, shows the treasure guide and hides.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class ObtainItemView : UIView
{
    private Transform m_itemTemplate;
    private Transform m_itemContent;
    private Button m_btnClose;
    private Animator m_anim;

    public ObtainItemView() : base(UIType.PopMsg, UIMode.HideOther, UICollider.None)
    {
        UIName = "UI_Obtain";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    public override void Awake(GameObject go)
    {        
        base.Awake(go);
        m_anim = transform.GetComponent<Animator>();

        // The root object acts as the close button, so a tap anywhere on the popup closes it; a
        // Button is added when the prefab has none.
        m_btnClose = transform.GetComponent<Button>();
        if (m_btnClose == null)
        {
            m_btnClose = transform.gameObject.AddComponent<Button>();
        }
        m_btnClose.onClick.AddListener(OnCloseHide);

        m_itemContent = GoHelper.Get<Transform>(transform, "sv_icon");
        m_itemTemplate = GoHelper.Get<Transform>(m_itemContent, "itme_mini_item");
        // The template is hidden and moved under the shared template root so that ClearChild in
        // ShowView cannot destroy it, and later clones still have a source.
        m_itemTemplate.gameObject.SetActive(false);
        m_itemTemplate.SetParent(varBridge.ViewTemplateRoot);

    }

    public override void Active()
    {
        base.Active();
        ShowView(GetRewardList());        
        GuideMgr.Instance.ShowRoleGuide(GetRewardList());
        // The button stays locked during the opening animation; its interactable flag also serves
        // as the "still open" marker checked by the auto-close below.
        m_btnClose.interactable = false;
        m_anim.Play("Anim_UIObtain_on");

        var seq = DOTween.Sequence();
        seq.AppendInterval(1f);
        seq.OnComplete(() => {
            m_btnClose.interactable = true;
            m_anim.Play("Anim_UIObtain_normal");
            Sequence seqOnIdle = DOTween.Sequence();
            seqOnIdle.AppendInterval(2f);
            seqOnIdle.OnComplete(() => {
                // OnCloseHide sets interactable to false, so if the player closed the popup within
                // the two idle seconds, the automatic close does not run a second time.
                if(m_btnClose.interactable) m_btnClose.onClick.Invoke();
            });
        });
    }

    private void OnCloseHide()
    {
        m_btnClose.interactable = false;
        // The 0.35 passed here matches the 0.35-second delay before Hide below, keeping the
        // currency animation in step with the closing animation.
        AppFacade.Instance.SendNotification("VIEW_CURRENCY_ANIMATION", 0.35f);
        m_anim.Play("Anim_UIObtain_off");

        var seq = DOTween.Sequence();
        seq.AppendInterval(0.35f);
        seq.OnComplete(() => { 
            GuideMgr.Instance.ShowTreasureGuide(GetRewardList());
            Hide();
        });
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void OnkeyDownBack()
    {
    }

    /// <summary>
    /// Returns null when Data is not a List&lt;RewardVo&gt;; both ShowView and the guide calls then
    /// receive null.
    /// </summary>
    private List<RewardVo> GetRewardList()
    {
        return Data as List<RewardVo>;
    }

    public void ShowView(List<RewardVo> rewardList)
    {
        // Returns before ClearChild, so on null or empty input any items from an earlier showing
        // stay in the content.
        if (rewardList == null || rewardList.Count == 0)
        {
            Debug.Log("Error, RewardList is empty");
            return;
        }
        var servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        GoHelper.ClearChild(m_itemContent);
        for (int i = 0; i < rewardList.Count; i++)
        {
            var itemInfo = rewardList[i];
            ItemGeneralVo itemGeneralVo = ItemUtil.GetItemGeneralVo(itemInfo);
            // Title rewards bring their own object from GetTitle and skip the template; that
            // object is reparented, then given local position (1,1,1) and unit scale.
            if (itemGeneralVo.RewardType == "title")
            {
                var title = itemGeneralVo.GetTitle();
                title.transform.parent = m_itemContent;
                title.transform.localPosition = Vector3.one;
                title.transform.localScale = Vector3.one;
                continue;
            }
            Transform copy = GameObject.Instantiate(m_itemTemplate);
            copy.SetParent(m_itemContent);
            copy.localScale = Vector3.one;
            copy.gameObject.SetActive(true);

            var frame = GoHelper.Get<Image>(copy, "frame");
            var icom = GoHelper.Get<Image>(copy, "icom");

            // Only treasure rewards recolor the frame, choosing a sprite by rarity; for example,
            // rarity 3 gives "img_quality_color3". Other types keep the template's frame.
            if (itemGeneralVo.RewardType == "treasure")
            {
                TreasureItemCfgVo treasureItemCfgVo = servCfgProxy.Cfg.treasure.GetTreasureItem(itemInfo.typeId);
                frame.sprite = AtlasUtil.GetCommonImage("img_quality_color" + treasureItemCfgVo.rarity);
            }

            // The icon, count and name children are optional; each is filled only if the template
            // contains it.
            if (icom != null)
            {
                icom.sprite = itemGeneralVo.GetIconSprite();
            }

            TextMeshProUGUI num = GoHelper.Get<TextMeshProUGUI>(copy, "num");
            if (num != null)
            {
                UIHelper.SetText(num, itemInfo.quantity.ToString());
            }
            Text txtItemName = GoHelper.Get<Text>(copy, "txt_item_name");
            if (txtItemName != null)
            {
                UIHelper.SetText(txtItemName, itemGeneralVo.Name);
            }
        }
    }
}
