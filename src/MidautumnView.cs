/*
 * Draws the time-limited purchase activity from MidautumnProxy's cached PurchaseInfo: two goal
 * rows, each with progress text, a claim-or-store button and reward icons, plus an overall
 * progress bar and a countdown. The constructor registers COMMAND_MIDAUTUMN, and Awake sends that
 * notification with the view before binding widgets. Active then asks the proxy to fetch fresh
 * info. ShowInfo needs BindWidgets to have run, and it rebuilds every row on each call. When the
 * countdown ends, the proxy is asked to fetch again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MidautumnView : UIView
{
    private TextMeshProUGUI m_txtTitle;

    private Transform m_nodeTime;
    private Transform m_nodeOver;
    private TextMeshProUGUI m_txtTime;
    private TimerHelper m_timerHelper;

    /// <summary>
    /// Each array has two slots, one per goal row, filled by BindWidgets from node_list_1 and
    /// node_list_2. ShowInfo indexes them by goal position.
    /// </summary>
    private TextMeshProUGUI[] m_txtExplain = new TextMeshProUGUI[2];
    private Transform[] m_rewardContent = new Transform[2];
    private Transform[] m_itemReward = new Transform[2];
    private TButton[] m_btnGet = new TButton[2];
    private TextMeshProUGUI[] m_txtGet = new TextMeshProUGUI[2];
    private TextMeshProUGUI[] m_txtGoto = new TextMeshProUGUI[2];
    private Image[] m_imgAlready = new Image[2];
    private TextMeshProUGUI[] m_txtPro = new TextMeshProUGUI[2];


    private Image m_imgPro;
    private TextMeshProUGUI m_txtProNum;
    public MidautumnView()
        : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_Activity_1";
        UIPath = PathUtil.GetUIPath(UIName);
        AppFacade.Instance.RegisterCommand("COMMAND_MIDAUTUMN", typeof(MidautumnCommand));
    }

    /// <summary>
    /// Returns quietly while the proxy has no info yet, so it is harmless to call before the first
    /// reply arrives.
    /// </summary>
    public void ShowInfo()
    {
        MidautumnProxy proxy = AppFacade.Instance.RetrieveProxy(MidautumnProxy.NAME) as MidautumnProxy;
        var v = proxy.GetPurchaseInfo();
        if(v == null)
        {
            return;
        }

        int max = 0;
        for(int i = 0; i < v.goals.Count; i++)
        {
            var goal = v.goals[i];
            LanguageVo lt = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_midautumn_buy_purchase"), goal.gem.ToString());
            UIHelper.SetText(m_txtExplain[i], lt);
            // Per-goal progress is capped at the goal. With curGem 150 and goals of 100 and 300,
            // the rows read "100/100" and "150/300".
            UIHelper.SetText(m_txtPro[i], string.Format("{0}/{1}", System.Math.Min(v.curGem, goal.gem), goal.gem));
            TButton btnGet = m_btnGet[i];

            Image img = btnGet.GetComponent<Image>();
            
            //1-可领取 2-已领取 
            int state = 0;
            // A reached goal shows either the claim text (unclaimed) or the already-claimed image
            // (claimed), and the button is hidden once claimed. An unreached goal keeps the button
            // visible with the store text.
            if (v.curGem >= goal.gem)
            {
                img.sprite = AtlasUtil.GetCommonImage("btn_work_2");
                m_txtGet[i].gameObject.SetActive(!goal.rewarded);
                m_txtGoto[i].gameObject.SetActive(false);
                m_imgAlready[i].gameObject.SetActive(goal.rewarded);
                btnGet.gameObject.SetActive(!goal.rewarded);
                state = goal.rewarded ? 2 : 1;
            }
            else
            {
                img.sprite = AtlasUtil.GetCommonImage("btn_work_5");
                img.material = null;
                m_txtGet[i].gameObject.SetActive(false);
                m_imgAlready[i].gameObject.SetActive(false);
                m_txtGoto[i].gameObject.SetActive(true);
                btnGet.gameObject.SetActive(true);
            }

            // Listeners are cleared first because ShowInfo runs again on every refresh; otherwise
            // each redraw would add another click handler.
            btnGet.onClick.RemoveAllListeners();
            // state and goal are declared inside the loop, so each row's handler keeps its own
            // values. 0 opens the store's Purchase tab, 1 claims that goal, and 2 shows the
            // already-claimed tip.
            btnGet.onClick.AddListener(delegate() {
                if (state == 0)
                {
                    SingletonMonoBehaviour<UIMgr>.Instance.Show<StoreView>(enStoreTab.Purchase, false);
                }
                else if (state == 1)
                {
                    proxy.SendGetReward(goal.rewardId);
                }
                else if (state == 2)
                {
                    TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_mc_already_get_gem"));
                }
            });
            // Old reward icons are cleared before new copies of the hidden template are made, so a
            // redraw does not duplicate them.
            GoHelper.ClearChild(m_rewardContent[i]);
            foreach (var reward in goal.reward)
            {
                Transform obj = GameObject.Instantiate(m_itemReward[i]);
                obj.gameObject.SetActive(true);
                obj.SetParent(m_rewardContent[i]);
                Image imgBg = obj.GetComponent<Image>();
                TButton itemBtn = obj.GetComponent<TButton>();
                Image imgItem = GoHelper.Get<Image>(obj, "img_icon");
                TextMeshProUGUI txtNum = GoHelper.Get<TextMeshProUGUI>(obj, "txt_icon_num");

                ItemGeneralVo generalVo = ItemUtil.GetItemGeneralVo(reward);
                // A title reward replaces the icon with a title object built from TitleCfg. The
                // object is placed at x 18 inside the item, and the count is left blank.
                // generalVo.Id must parse as an int here.
                if (generalVo.RewardType == "title")
                {
                    int titleId = int.Parse(generalVo.Id);

                    imgItem.gameObject.SetActive(false);
                    imgBg.enabled = false;
                    GameObject o = PathUtil.GetTitleGo(TitleCfg.GetImgName(titleId));
                    o.transform.SetParent(obj);
                    o.transform.localPosition = new Vector3(18, 0, 0);
                    o.transform.localScale = Vector3.one;
                    UIHelper.SetText(txtNum, string.Empty);
                }
                else
                {
                    imgItem.sprite = generalVo.GetIconSprite();
                    UIHelper.SetText(txtNum, reward.quantity.ToString());
                    itemBtn.onClick.AddListener(delegate ()
                    {
                        DetailViewUtil.Open(reward);
                    });
                }
            }

            // max ends as the largest goal gem and is used as the denominator for the overall bar.
            if (goal.gem > max)
            {
                max = goal.gem;
            }
        }

        // Seconds left until the activity ends. With endDateline 1000 and server time 400,
        // lastTime is 600, so the time node shows and the timer starts at 605.
        int lastTime = v.endDateline - TJTimeMgr.Instance.GetServerTime();
        m_nodeTime.gameObject.SetActive(lastTime > 0);
        m_nodeOver.gameObject.SetActive(lastTime <= 0);
        if (lastTime > 0)
        {
            m_timerHelper.SetFormatType(enTimerFormatType.DAY);
            m_timerHelper.SetBegin(lastTime + 5, true);
            // When the countdown finishes, the info is fetched again, and its reply leads to a
            // redraw.
            m_timerHelper.OverCallback = delegate () {
                proxy.SendInfo();
            };
        }
        else
        {
            m_timerHelper.StopClock();
        }

        UIHelper.SetText(m_txtProNum, string.Format("{0}/{1}", v.curGem, max));
        // With curGem 150 and max 300, the bar is half full and the label reads "150/300".
        m_imgPro.fillAmount = (float)v.curGem / (float)max;
    }

    public override void Awake(GameObject go)
    {
        AppFacade.Instance.SendNotification("COMMAND_MIDAUTUMN", this);
        base.Awake(go);

        BindWidgets();
    }

    private void BindWidgets()
    {
        m_txtTitle = GoHelper.Get<TextMeshProUGUI>(this.transform, "txt_title");
        m_nodeTime = GoHelper.Get<Transform>(this.transform, "img_zq_6");
        m_nodeOver = GoHelper.Get<Transform>(this.transform, "img_zq_7");
        m_txtTime = GoHelper.Get<TextMeshProUGUI>(m_nodeTime, "txt_time");
        // The countdown component is added at bind time and reused across every ShowInfo call.
        m_timerHelper = m_txtTime.gameObject.AddComponent<TimerHelper>();
        m_imgPro = GoHelper.Get<Image>(this.transform, "img_fill");
        m_txtProNum = GoHelper.Get<TextMeshProUGUI>(this.transform, "txt_loading_num");
        TButton m_btnShop = GoHelper.Get<TButton>(this.transform, "btn_shop");
        m_btnShop.onClick.AddListener(delegate() {
            SingletonMonoBehaviour<UIMgr>.Instance.Show<StoreView>(enStoreTab.Purchase, false);
        });

        for (int i = 0; i < 2; i++)
        {
            var node = GoHelper.Get<Transform>(this.transform, "node_list_" + (i + 1));
            m_txtExplain[i] = GoHelper.Get<TextMeshProUGUI>(node, "txt_explain");
            m_rewardContent[i] = GoHelper.Get<Transform>(node, "node_reward");
            m_itemReward[i] = GoHelper.Get<Transform>(node, "img_bg_icon");
            // Each row's reward item is moved under ViewTemplateRoot and hidden, so it stays out
            // of the reward container that ShowInfo clears and is only used as a template to
            // clone.
            m_itemReward[i].SetParent(varBridge.ViewTemplateRoot);
            m_itemReward[i].localScale = Vector3.one;
            m_itemReward[i].gameObject.SetActive(false);
            m_btnGet[i] = GoHelper.Get<TButton>(node, "btn_ctrl");
            m_txtGet[i] = GoHelper.Get<TextMeshProUGUI>(node, "txt_ctrl_1");
            m_txtGoto[i] = GoHelper.Get<TextMeshProUGUI>(node, "txt_ctrl_2");
            m_imgAlready[i] = GoHelper.Get<Image>(node, "img_already");
            m_txtPro[i] = GoHelper.Get<TextMeshProUGUI>(node, "txt_num_loading");
        }
    }
    public override void Active()
    {
        base.Active();

        MidautumnProxy proxy = AppFacade.Instance.RetrieveProxy(MidautumnProxy.NAME) as MidautumnProxy;
        // The show notification is raised right away, drawing whatever is cached, and again from
        // SendInfo's reply once fresh data arrives.
        proxy.SendInfo();
        AppFacade.Instance.SendNotification("VIEW_MIDAUTUMN_SHOW_VIEW");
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
