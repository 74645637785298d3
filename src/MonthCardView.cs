/*
 * Shows the month-card popup. Active asks the mediator for data, and the mediator calls
 * SetItem_MonthCard back with the card state. That method fills the reward icon and text, picks
 * the buy-description or claim-description panel, and wires the welfare button. Its click reports
 * the card state back through VIEW_MONTH_CARD_REWARD_MONTH_CARD. Both panels start hidden in Awake
 * until SetItem_MonthCard chooses one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 月卡界面视图。
/// </summary>
public class MonthCardView : UIView
{
    /// <summary>
    /// 福利按钮。
    /// </summary>
    private Button m_welfare;

    /// <summary>
    /// 商城领取钻石说明。
    /// </summary>
    private Transform m_storeDesc;

    /// <summary>
    /// 领取钻石说明。
    /// </summary>
    private Transform m_getGemDesc; 


    public MonthCardView()
        : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UIMonthcard";
        UIPath = PathUtil.GetUIPath(UIName);
        AppFacade.Instance.RegisterCommand("COMMAND_MONTH_CARD", typeof(MonthCardViewCommand));
        AppFacade.Instance.RegisterCommand("COMMAND_CLOSE_MONTH_CARD", typeof(MonthCardViewCloseCommand));
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        // Sent after base.Awake so the mediator is registered with a view that is already set up.
        AppFacade.Instance.SendNotification("COMMAND_MONTH_CARD", this);

        m_welfare = GoHelper.Get<Button>(this.transform, "btn_welfare");
        Transform content = GoHelper.Get<Transform>(this.transform, "node_content");
        m_storeDesc = content.Find("content_1");
        m_getGemDesc = content.Find("content_2");
        m_storeDesc.gameObject.SetActive(false);
        m_getGemDesc.gameObject.SetActive(false);
    }

    public override void Active()
    {
        base.Active();
        // The mediator answers this by calling SetItem_MonthCard, and it does so only if the view
        // counts as active by then.
        AppFacade.Instance.SendNotification("VIEW_MONTH_CARD_SET_DATA");
        PopupHelper.Popup(this, this.transform.Find("pan_content"), true);
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        // The fade runs first, and the base hide happens in its completion callback, so the panel
        // closes only after the animation.
        PopupHelper.Fade(this, this.transform.Find("pan_content"), delegate ()
        {
            base.Hide();
        } );
    }

    /// <summary>
    /// 设置月卡数据。
    /// </summary>
    /// <param name="active">开启还是购买月卡 </param>
    /// <param name="unget">true--未领取 false--已领取 </param>
    /// <param name="day">月卡使用天数 </param>
    /// <param name="rewardList">奖励 </param>
    public void SetItem_MonthCard(bool active, bool unget, int day, List<RewardCfgVo> rewardList)
    {
        Button btn = m_welfare;
        btn.onClick.RemoveAllListeners();
        // The button can be pressed only while today's reward is unclaimed. Without a card,
        // unclaimed is passed as true, so the buy path stays clickable.
        btn.interactable = unget ? true : false;

        // 99 is kept as the daily amount in the description when the first reward entry is missing
        // or does not resolve to an item.
        int rewardNum = 99;
        ItemGeneralVo itemGen = null;
        if (rewardList.Count > 0 && rewardList[0] != null)
        {
            itemGen = ItemUtil.GetItemGeneralVo(rewardList[0]);
            RewardCfgVo cfg = rewardList[0];
            if (itemGen != null)
            {
                rewardNum = rewardList[0].quantity;
                Text rewardNumText = GoHelper.Get<Text>(this.transform, "txt_quantity");
                // A currency reward shows its quantity; any other reward shows the item name.
                if (cfg.type == "currency")
                {
                    UIHelper.SetText(rewardNumText, rewardNum.ToString());
                }
                else
                {
                    UIHelper.SetText(rewardNumText, itemGen.Name);
                }

                Image rewardIcon = GoHelper.Get<Image>(this.transform, "img_reward_icon");
                rewardIcon.sprite = itemGen.GetIconSprite();
            }
        }

        if (!active)
        {
            m_storeDesc.gameObject.SetActive(true);
            m_getGemDesc.gameObject.SetActive(false);
            Text txt1 = GoHelper.Get<Text>(m_storeDesc, "txt_1");
            Text txt2 = GoHelper.Get<Text>(m_storeDesc, "txt_2");

            LanguageVo gemL2 = I18nCfg.GetI18n("txt_mc_1200_gem");
            int productId = StoreUtil.GetMonthCardProductId();
            // When a month-card product id is found, the gem amount from that product's config
            // replaces the localized default in the first-purchase tip.
            if (productId > 0)
            {
                ServCfgProxy proxy_serv_cfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
                foreach (var super in proxy_serv_cfg.Cfg.Product.list)
                {
                    if (super.Value.id == productId)
                    {
                        gemL2 = MultLanguageUtil.Format(new LanguageVo("{0}", string.Empty, string.Empty, string.Empty), StoreUtil.GetGem(super.Value));
                        break;
                    }
                }
            }
            LanguageVo tarL = I18nCfg.GetI18n("txt_mc_first_tips");
            LanguageVo l1 = MultLanguageUtil.Format(tarL, gemL2);

            LanguageVo tarL2 = I18nCfg.GetI18n("txt_mc_day_get_gem");
            LanguageVo l2 = MultLanguageUtil.Format(tarL2, rewardNum);

            UIHelper.SetText(txt1, l1);
            UIHelper.SetText(txt2, l2);

            // active is false here, so the mediator opens the store instead of claiming a reward.
            btn.onClick.AddListener(delegate ()
            {
                MgrHelper.Sound.PlayOnClick();
                AppFacade.Instance.SendNotification("VIEW_MONTH_CARD_REWARD_MONTH_CARD", active);
            });
        }
        else
        {
            // The label and lock change right after the claim is requested, without waiting for a
            // reply.
            btn.onClick.AddListener(	delegate()
            {
                MgrHelper.Sound.PlayOnClick();
                AppFacade.Instance.SendNotification("VIEW_MONTH_CARD_REWARD_MONTH_CARD", active);
                Text btnText = GoHelper.Get<Text>(btn.transform, "Text");
                UIHelper.SetText(btnText, I18nCfg.GetI18n("txt_mc_already_get_gem"));
                btn.interactable = false;
            });
            m_storeDesc.gameObject.SetActive(false);
            m_getGemDesc.gameObject.SetActive(true);
            Text txt2 = GoHelper.Get<Text>(m_getGemDesc, "txt_2");

            Text txt = GoHelper.Get<Text>(btn.transform, "Text");
            LanguageVo gemL = I18nCfg.GetI18n("txt_mc_get_gem");
            LanguageVo tarL = I18nCfg.GetI18n("txt_mc_timeout");

            UIHelper.SetText(txt, gemL);

            // Days shown drop by one once today is claimed. With day 5, the text uses 5 before
            // claiming and 4 after.
            if (unget == true)
            {
                UIHelper.SetText(txt, gemL);
                UIHelper.SetText(txt2, MultLanguageUtil.Format(tarL, day));
            }
            else
            {
                UIHelper.SetText(txt, I18nCfg.GetI18nWithLang("txt_mc_already_get_gem"));
                UIHelper.SetText(txt2, MultLanguageUtil.Format(tarL, day - 1));
            } 
        }
    }
}
