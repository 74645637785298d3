/*
 * Displays the money tree activity panel and routes its buttons through notifications. The
 * constructor sets UIPath and registers the money tree command; Awake binds widgets and sends that
 * command this view. Active plays the popup and sends VIEW_MONEY_TREE_INIT_VIEW, after which the
 * mediator calls InitViewType, and then ShowMoneyTreeInfo and ShowMoneyTreeGift for unlocked
 * trees. ShowMoneyTreeInfo fills the level list, gem and coin progress and the collect cooldown,
 * while ShowMoneyTreeGift picks the tree image and binds the three milestone buttons. Claim
 * buttons send VIEW_MONEY_TREE_GET_COIN or VIEW_MONEY_TREE_GET_GIFT instead of contacting the
 * proxy themselves.
 */
using System.Collections.Generic;
using DG.Tweening;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using System;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class MoneyTreeView : UIView
{
    private Transform m_explainNode;
    private Transform m_nodeOpen;
    private Transform m_awardNode;
    private TButton m_lighten;
    private Transform m_tree1;
    private Transform m_tree2;
    private Transform m_tree3;
    private Transform m_tree4;
    private TextMeshProUGUI m_treeLevel;
    private TextMeshProUGUI m_buyGemProgress;
    private TextMeshProUGUI m_getCoinProgress;
    private TButton m_award;     //领取
    private Text m_timeCoolDown; //领取冷却时间
    private Transform m_content;
    /// <summary>
    /// List control filled by ShowMoneyTreeInfo through its initItemView callback, once per level
    /// row; m_template is the row prototype.
    /// </summary>
    private ScrollDynamicContent m_dynamicContent;
    private Transform m_template;

    public MoneyTreeView()
        : base(global::UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIPath = PathUtil.GetUIPath("UI_MoneyTree");
        // Registered here, before the view wakes, so the notification sent in Awake already has a
        // command to handle it.
        AppFacade.Instance.RegisterCommand("COMMAND_MONEY_TREE", typeof(MoneyTreeCommand));
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        BindWidgets();
        // Sends this view as the notification body, so the command registered in the constructor
        // receives the instance it works with.
        AppFacade.Instance.SendNotification("COMMAND_MONEY_TREE", this);
    }

    private void BindWidgets()
    {
        m_nodeOpen = GoHelper.Get<Transform>(transform, "node_eventdetails");
        m_lighten = GoHelper.Get<TButton>(transform, "btn_lit_up");          //点亮
        // Listeners are cleared before each AddListener in this method, so binding again never
        // stacks duplicate handlers on a button.
        m_lighten.onClick.RemoveAllListeners();
        m_lighten.onClick.AddListener(() =>
        {
            SingletonMonoBehaviour<UIMgr>.Instance.Show<StoreView>(enStoreTab.Purchase);
            Hide();
        });
        // The light-up button starts hidden; only InitViewType with status "none" shows it.
        m_lighten.gameObject.SetActive(false);

        //圣诞限定角色
        TButton btn_role_info = GoHelper.Get<TButton>(m_nodeOpen, "btn_role_info");
        btn_role_info.onClick.RemoveAllListeners();
        btn_role_info.onClick.AddListener(() =>
        {
            SingletonMonoBehaviour<UIMgr>.Instance.Show<ChristmasRoleSkinView>();
        });

        m_awardNode = GoHelper.Get<Transform>(transform, "node_award");      //奖励节点

        m_tree1 = GoHelper.Get<Transform>(transform, "node_treelevel_1");   //树图片
        m_tree2 = GoHelper.Get<Transform>(transform, "node_treelevel_2");   //树图片
        m_tree3 = GoHelper.Get<Transform>(transform, "node_treelevel_3");   //树图片
        m_tree4 = GoHelper.Get<Transform>(transform, "node_treelevel_4");   //树图片

        m_treeLevel        = GoHelper.Get<TextMeshProUGUI>(transform, "txt_lv");  //树等级

        m_content = GoHelper.Get<Transform>(transform, "sv_task");

        m_dynamicContent = GoHelper.Get<ScrollDynamicContent>(m_content, "content_task");

        m_template = GoHelper.Get<Transform>(m_dynamicContent, "item_task");

        // The row template is hidden so it does not appear as a visible row on its own.
        m_template.gameObject.SetActive(false);


        m_award = GoHelper.Get<TButton>(transform, "btn_get_award");
        m_award.onClick.RemoveAllListeners();
        m_award.onClick.AddListener(() =>
        {
            AppFacade.Instance.SendNotification("VIEW_MONEY_TREE_GET_COIN");
        });  //领取按钮

        m_buyGemProgress   = GoHelper.Get<TextMeshProUGUI>(m_awardNode, "txt_num1");  //购买社交币进度 
        m_getCoinProgress  = GoHelper.Get<TextMeshProUGUI>(m_awardNode, "txt_num3"); //收集社交币进度
        m_timeCoolDown     = GoHelper.Get<Text>(m_awardNode, "txt_time");          //领取冷却时间

        //打开帮助按钮
        TButton btn_explain = GoHelper.Get<TButton>(transform, "btn_help_info");
        btn_explain.onClick.RemoveAllListeners();
        btn_explain.onClick.AddListener(()=>
        {
            SingletonMonoBehaviour<UIMgr>.Instance.Show<MoneyTreeExplainView>(enExplainViewType.MoneyTreeView);
        });

        TButton btn_role_info2 = GoHelper.Get<TButton>(m_awardNode, "btn_role_info");
        btn_role_info2.onClick.RemoveAllListeners();
        btn_role_info2.onClick.AddListener(() =>
        {
            SingletonMonoBehaviour<UIMgr>.Instance.Show<ChristmasRoleSkinView>();
        }); 

        //默认隐藏奖励节点
        m_awardNode.gameObject.SetActive(false);
    }

    public override void Active()
    {
        base.Active();
        // Plays the popup on pan_content and then requests data through VIEW_MONEY_TREE_INIT_VIEW.
        // The top bar is closed while the panel is open, and Hide shows it again.
        PopupHelper.Popup(this, transform.Find("pan_content"));
        AppFacade.Instance.SendNotification("VIEW_MONEY_TREE_INIT_VIEW");
        Debug.Log(" -------- UIMgr.Instance.Close<UITopView>();");
        UIMgr.Instance.Close<UITopView>();

    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        // base.Hide runs only in the fade completion callback, so the panel stays active until the
        // fade-out ends and the top bar returns after that.
        PopupHelper.Fade(this, transform.Find("pan_content"), () => {
            base.Hide();
            Debug.Log(" -------- UIMgr.Instance.Show<UITopView>();");
            UIMgr.Instance.Show<UITopView>();
        });
    }

    /// <summary>
    /// 设置界面
    /// </summary>
    /// <param name="status"></param>
    public void InitViewType(string status)
    {
        // Status "open" shows the award area and hides the intro node, while "none" does the
        // opposite and reveals the light-up button. Any other value is only logged, leaving
        // visibility as it was.
        if (status == "open")
        {
            m_nodeOpen.gameObject.SetActive(false);
            m_awardNode.gameObject.SetActive(true);
        }
        else if (status == "none")
        {
            m_nodeOpen.gameObject.SetActive(true);
            m_awardNode.gameObject.SetActive(false);
            m_lighten.gameObject.SetActive(true);
        }
        else
        {
            Debug.LogFormat("status is error! status : {0}", status);
        }
    }

    /// <summary>
    /// 摇钱树的进度值
    /// </summary>
    /// <param name="totalCoin"></param>
    public void SetCoinProgress(int totalCoin)
    {
        m_getCoinProgress.text = totalCoin.ToString();
    }
    
    /// <summary>
    /// 购买社交币的进度
    /// </summary>
    /// <param name="gem"></param>
    /// <param name="maxGem"></param>
    public void SetGemProgress(int gem, int maxGem)
    {
        // Shown as a fraction, e.g. gem 30 and maxGem 100 give "30/100".
        m_buyGemProgress.text = gem + "/" + maxGem;
    }

    /// <summary>
    /// 设置冷却时间
    /// </summary>
    /// <param name="coin"></param>
    public void SetCoolDownTime(MoneyTreeInfoAwardCoin coin)
    {
        // The countdown component is created on first use and reused afterwards. StopClock clears
        // any countdown left from an earlier call before a new one starts.
        TimerHelper timerHelper = m_timeCoolDown.GetComponent<TimerHelper>();
        if (timerHelper == null)
        {
            timerHelper = m_timeCoolDown.gameObject.AddComponent<TimerHelper>();
        }

        timerHelper.StopClock();
        // 树等级0 : 未达成
        if (coin.treeLevel <= 0)
        {
            m_timeCoolDown.text = I18nCfg.GetI18nWithLang("txt_moneytree_notreached");
            return;
        }

        // treeLevel is 1-based, so level n reads the cooldown of levelList[n - 1]. Example:
        // coolDownTime 28800 with 3600 seconds since collectDateline gives timeMax 25200, so the
        // button is disabled and grayed and a 25200-second countdown starts. With 30000 seconds
        // elapsed, timeMax is -1200, the button is enabled and no countdown starts.
        List<MoneyTreeInfoAwardCoinCfg> list = coin.levelList;
        int timeBgin = TJTimeMgr.Instance.GetServerTime() - coin.collectDateline;
        int coolDownTime = list[coin.treeLevel - 1].coolDownTime;
        int timeMax = coolDownTime - timeBgin;

        Debug.LogFormat("TimeHelper.GetUtcTime() - coin.collectDateline = {0}", timeBgin);
        Debug.LogFormat("coinList[coin.treeLevel - 1].coolDownTime = {0}", coolDownTime);
        var img = m_award.GetComponent<Image>();
        // A remaining time of zero or less means the coins can be collected now.
        m_award.interactable = timeMax <= 0;
        img.material = timeMax > 0 ? PathUtil.GetGrayMaterial() : null;
        m_timeCoolDown.text = I18nCfg.GetI18nWithLang("txt_moneytree_reach");

        timerHelper.SetFormatType(enTimerFormatType.HHMMSS);
        // Once the timer passes a value of zero or less, the button is re-enabled and un-grayed,
        // and the hall tip count is asked to refresh.
        timerHelper.SecondCallback = (int timeCb)=>
        {
            if (timeCb <= 0)
            {
                m_timeCoolDown.text = I18nCfg.GetI18nWithLang("txt_moneytree_reach");
                m_award.gameObject.SetActive(true);
                m_award.interactable = true;
                img.material = null;
                AppFacade.Instance.SendNotification("VIEW_HALL_MONEY_TREE_TIPS_NUM");
            }
        };

        // A countdown starts only when time remains or is exactly zero; a negative value leaves
        // the timer stopped.
        if (timeMax >= 0)
        {
            timerHelper.SetBegin(timeMax, true);
            timerHelper.SetFormatType(enTimerFormatType.HHMMSS);
        }
    }

    /// <summary>
    /// 显示摇钱树信息
    /// </summary>
    /// <param name="coin"></param>
    public void ShowMoneyTreeInfo(MoneyTreeInfoAwardCoin coin)
    {
        int maxGem = 0;
        // The dynamic content calls this for each row index. maxGem is captured by the closure and
        // raised as rows are built.
        m_dynamicContent.initItemView = (nIndex, item) =>
        {
            if (nIndex < 0 || nIndex > coin.levelList.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }
            
            MoneyTreeInfoAwardCoinCfg levelInfo = coin.levelList[nIndex];
            maxGem = maxGem < levelInfo.gem ? levelInfo.gem : maxGem;/*------ 记录最大值 ------*/
            Transform img_glow_outside = GoHelper.Find<Transform>(item, "img_glow_outside");
            Debug.LogFormat("TREE LEVEL:{0}, VO LEVEL:{1}", coin.treeLevel, levelInfo.level);
            // Only the row for the current tree level shows the outer glow.
            img_glow_outside.gameObject.SetActive(levelInfo.level == coin.treeLevel);

            //等级
            Text level = GoHelper.Get<Text>(item, "txt_everday");
            UIHelper.SetText(level, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_moneytree_level"), levelInfo.level));

            //摇钱速度/天
            Text coolDownTime = GoHelper.Get<Text>(item, "txt_everday1");
            // coolDownTime is in seconds; dividing by 60 twice gives whole hours by integer
            // division, e.g. 28800 becomes 8 and 5400 becomes 1.
            UIHelper.SetText(coolDownTime, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_moneytree_receive_explain"),
                levelInfo.coolDownTime / 60 / 60, levelInfo.rewardCoin));

            //解锁要求
            Text gemNum = GoHelper.Get<Text>(item, "txt_everday2");
            UIHelper.SetText(gemNum, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_moneytree_unlock_explain"),
                levelInfo.gem, levelInfo.level));

            Transform already = GoHelper.Get<Transform>(item, "img_already");
            TButton carry = GoHelper.Get<TButton>(item, "btn_carry");

            // A level counts as unlocked once the player's gem total reaches its requirement.
            // Locked rows get a button that opens the store's purchase tab and closes this panel.
            if (coin.gem >= levelInfo.gem)
            {
                already.gameObject.SetActive(true);
                carry.gameObject.SetActive(false);
            }
            else
            {
                already.gameObject.SetActive(false);
                carry.gameObject.SetActive(true);

                carry.onClick.RemoveAllListeners();
                carry.onClick.AddListener(() =>
                {
                    SingletonMonoBehaviour<UIMgr>.Instance.Show<StoreView>(enStoreTab.Purchase);
                    Hide();
                });
            }
        };

        m_dynamicContent.Init(coin.levelList.Count, false);

        // maxGem holds the largest gem requirement among rows whose callback ran before this line,
        // because it is raised only inside initItemView.
        SetGemProgress(coin.gem, maxGem);
        SetCoinProgress(coin.totalCoin);
        SetCoolDownTime(coin);
        
        //---------以下为位置修正代码------------
        var seq  = DOTween.Sequence();
        seq.AppendInterval(0.1f);
        seq.OnComplete(() =>
        {
            ScrollRect scroll = m_content.GetComponent<ScrollRect>();
            scroll.verticalNormalizedPosition = 1;
        });
    }

    /// <summary>
    /// 显示奖励礼物
    /// </summary>
    /// <param name="gift"></param>
    public void ShowMoneyTreeGift(MoneyTreeInfoAwardGift gift, int treeLevel)
    {
        Transform node = null;
        // Levels 1 to 4 each show exactly one tree image; any other level leaves the images as
        // they were.
        switch (treeLevel)
        {
            case 1:
                m_tree1.gameObject.SetActive(true);
                m_tree2.gameObject.SetActive(false);
                m_tree3.gameObject.SetActive(false);
                m_tree4.gameObject.SetActive(false);
                node = m_tree1;
                break;
            case 2:
                m_tree1.gameObject.SetActive(false);
                m_tree2.gameObject.SetActive(true);
                m_tree3.gameObject.SetActive(false);
                m_tree4.gameObject.SetActive(false);
                node = m_tree2;
                break;
            case 3:
                m_tree1.gameObject.SetActive(false);
                m_tree2.gameObject.SetActive(false);
                m_tree3.gameObject.SetActive(true);
                m_tree4.gameObject.SetActive(false);
                node = m_tree3;
                break;
            case 4:
                m_tree1.gameObject.SetActive(false);
                m_tree2.gameObject.SetActive(false);
                m_tree3.gameObject.SetActive(false);
                m_tree4.gameObject.SetActive(true);
                node = m_tree4;
                break;
        }       
        TButton btn_gift10 = GoHelper.Get<TButton>(transform, "btn_gift10");
        TButton btn_gift20 = GoHelper.Get<TButton>(transform, "btn_gift20");
        TButton btn_gift40 = GoHelper.Get<TButton>(transform, "btn_gift40");

        Transform img_already10 = GoHelper.Find<Transform>(btn_gift10.transform.parent, "img_already10");
        Transform img_already20 = GoHelper.Find<Transform>(btn_gift20.transform.parent, "img_already20");
        Transform img_already40 = GoHelper.Find<Transform>(btn_gift40.transform.parent, "img_already40");

        // All three claimed marks are cleared first, so only entries flagged rewarded below show
        // one.
        img_already10.gameObject.SetActive(false);
        img_already20.gameObject.SetActive(false);
        img_already40.gameObject.SetActive(false);

        Debug.Log("giftList count " + gift.giftList.Count);
        // The buttons map to giftList indices 0, 1 and 2; an index missing from the list leaves
        // that button untouched.
        TreeGiftBtn(gift, btn_gift10, 0);
        TreeGiftBtn(gift, btn_gift20, 1);
        TreeGiftBtn(gift, btn_gift40, 2);

        // The tip text needs all three milestone values, so it is filled only when at least three
        // entries exist.
        if (gift.giftList.Count >= 3)
        {
            Text txt_gift_tips = GoHelper.Get<Text>(transform, "txt_gift_tips");

            string content = I18nCfg.GetI18nWithLang("txt_moneytree_mission_explain");

            UIHelper.SetText(txt_gift_tips, string.Format(content, gift.giftList[0].value, gift.giftList[1].value, gift.giftList[2].value));
        }
            

        // Each index from 0 to 2 is read only when giftList holds that entry.
        if (gift.giftList.Count > 0 && gift.giftList[0].rewarded)
        {
            img_already10.gameObject.SetActive(true);
        }
        if (gift.giftList.Count > 1 && gift.giftList[1].rewarded)
        {
            img_already20.gameObject.SetActive(true);
        }
        if (gift.giftList.Count > 2 && gift.giftList[2].rewarded)
        {
            img_already40.gameObject.SetActive(true);
        }

        UIHelper.SetText(m_treeLevel, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_moneytree_tree_levle"), treeLevel));
    }

    /// <summary>
    /// Binds one milestone button to giftList[index] if that entry exists. Progress is shown as
    /// curValue over the target and as a fill ratio; e.g. curValue 15 and value 20 give "15/20" and
    /// fillAmount 0.75.
    /// </summary>
    private void TreeGiftBtn(MoneyTreeInfoAwardGift gift, TButton btn, int index)
    {
        if (gift.giftList.Count >= index + 1)
        {
            Debug.LogFormat("index {0}, gift.curValue: {1}, cfg value : {2}", index + 1, gift.curValue, gift.giftList[index].value);
            TextMeshProUGUI txt_num = GoHelper.Get<TextMeshProUGUI>(btn.transform, "txt_num");
            txt_num.text = gift.curValue + "/" + gift.giftList[index].value;
            Image img_line = GoHelper.Get<Image>(btn.transform, "img_line");
            img_line.fillAmount = (float)gift.curValue / gift.giftList[index].value;

            
            // finish is fixed when the button is bound, while rewarded is read again from the gift
            // entry at click time.
            bool finish = gift.curValue >= gift.giftList[index].value;
            Transform fx_fulfill = GoHelper.Get<Transform>(btn.transform, "fx_fulfill");
            if (fx_fulfill != null)
            {
                fx_fulfill.gameObject.SetActive(finish && !gift.giftList[index].rewarded);
                // The interactable state and the effect are set only when the effect child exists.
                btn.interactable = !gift.giftList[index].rewarded;
            }
            
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                // A reached but unclaimed milestone sends its id for the mediator to claim. An
                // unreached one opens the details of its first reward, and a claimed one does
                // nothing.
                if (finish && !gift.giftList[index].rewarded)
                {
                    AppFacade.Instance.SendNotification("VIEW_MONEY_TREE_GET_GIFT", gift.giftList[index].id);
                }
                else if (!gift.giftList[index].rewarded)
                {
                    MoneyTreeInfoAwardGiftCfgVo rewardInfo = gift.giftList[index].rewardList[0];
                    DetailViewUtil.Open(new RewardVo("item", rewardInfo.type_id, rewardInfo.quantity));
                }
            });
        }
    }
}
