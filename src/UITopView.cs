/*
 * Top bar with gem and coin counters, store and settings buttons, a clock and phone status icons.
 * Awake adds safe-area fitting, sends COMMAND_UI_TOPVIEW so its mediator is registered, then
 * InitView caches nodes, attaches a ScrollNum to each counter text and binds the buttons. Active
 * sets the counters without animation and sends VIEW_UI_TOP_INIT_VIEW. Later currency notices
 * reach SetTopCurrency through the mediator, which either sets the counters or scrolls them to the
 * values in UserProxy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using TMPro;

public class UITopView : UIView
{
    #region 货币栏目
    private ScrollNum m_scrollGem;
    private ScrollNum m_scrollCoin;
    private Animator m_animGem;
    private Animator m_animCoin;

    private Button uiGemBtn;
    private Button uiCoinBtn;
    #endregion

    #region 设置
    /// <summary>
    /// 规则 打开 设置界面
    /// </summary>
    private Button uiSettingBtn;

    #endregion
    #region 手机状态栏


    // 网络
    private Transform m_wifiNode;
    private Transform m_signalNode;

    private List<Image> m_wifiNodes = new List<Image>();
    private List<Image> m_signalNodes = new List<Image>();

    // 电池状态图
    private Image m_battery;
    #endregion

    // ==================================================================UI===============================================================

    public UITopView() : base(UIType.PopMsg, UIMode.DoNothing, UICollider.Normal)
    {
        this.UIName = "UI_Top";
        this.UIPath = PathUtil.GetUIPath(UIName);
        // The command must be registered before Awake sends COMMAND_UI_TOPVIEW, since that notice
        // is what creates the mediator.
        AppFacade.Instance.RegisterCommand("COMMAND_UI_TOPVIEW", typeof(UITopCommand));
    }

    private void InitView()
    {
        Transform content = GoHelper.Get<Transform>(transform, "node_content");

        TextMeshProUGUI gemTxt = GoHelper.Get<TextMeshProUGUI>(content, "txt_gem");
        TextMeshProUGUI coinTxt = GoHelper.Get<TextMeshProUGUI>(content, "txt_coin");

        m_scrollGem = gemTxt.gameObject.GetComponent<ScrollNum>();
        m_scrollGem = gemTxt.gameObject.AddComponent<ScrollNum>();

        m_scrollGem.Speed = 5;

        m_animGem = GoHelper.Get<Animator>(content, "img_bg_gem");
        // Both backgrounds start in the idle clip; UpdateTopCurrency switches a background to
        // Anim_get_coin on a gain.
        m_animGem.Play("Anim_get_coin_idle");

        m_animCoin = GoHelper.Get<Animator>(content, "img_bg_coin");
        m_animCoin.Play("Anim_get_coin_idle");

        m_scrollCoin = coinTxt.gameObject.GetComponent<ScrollNum>();
        m_scrollCoin = coinTxt.gameObject.AddComponent<ScrollNum>();

        m_scrollCoin.Speed = 5;


        // ====================================手机状态======================================

        // 电池状态
        m_battery = GoHelper.Get<Image>(content, "img_ecct");

        // 4G 网络
        m_signalNode = GoHelper.Get<Transform>(content, "4g");
        m_signalNodes.Clear();
       
        // Wifi网络
        m_wifiNode = GoHelper.Get<Transform>(content, "wifi");
        m_wifiNodes.Clear();

        // The button listeners are added each time InitView runs, and it runs once per Awake.
        OnSysTime();
        OnClickGem();
        OnClickCoin();
        OnCilckSeting();
    }

    #region 右上角电量
    public void OnBatteryLevelChange()
{
    UserProxy proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
    int level = proxy.BatteryLevel;
    // Level is read as a percentage; for example, 50 gives 0.5.
    float alpha = level / 100.0f;
}
    #endregion

    #region 右上角网络信号
    public void OnNetworkSignalChange()
{
    UserProxy proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

    SdkNetworkSignalInfo signalInfo =  proxy.NetworkSignal;

    // Signal strength is bucketed by 25 and offset by one, so level 60 gives 60/25+1 = 3. The
    // result is then held to at least 1.
    int level = signalInfo.level / 25 + 1;
    if (level / 25 > 4)
        level = 4;
    if (level <= 0)
        level = 1;

    string type = signalInfo.type;
}
    #endregion

    #region 右上角 系统时间
    /// <summary>
    /// Adds a TimeSysHelper to txt_time only if one is missing, so repeat calls do not stack
    /// helpers. With no txt_time node, nothing happens.
    /// </summary>
    public void OnSysTime()
    {
        Transform txt_time = GoHelper.Get<Transform>(transform, "txt_time");
        if (txt_time != null)
        {
            TimeSysHelper helper = txt_time.GetComponent<TimeSysHelper>();
            if (helper == null)
            {
                helper = GoHelper.Add<TimeSysHelper>(txt_time);
            }
        }

    }
    #endregion


    #region 初始化
    /// <summary>
    /// Passing true animates the counters toward the new totals; false jumps straight to them.
    /// </summary>
    public void SetTopCurrency(bool scroll)
    {
        UserProxy proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        UserResResult vo = proxy.UserInfo;

        if (scroll)
        {
            UpdateTopCurrency(vo.gem, vo.coin);
            return;
        }

        InitTopCurrency(vo.gem, vo.coin);
    }

    /// <summary>
    /// Each counter is skipped when its ScrollNum is missing.
    /// </summary>
    private void InitTopCurrency(int gem, int coin)
    {
        if (m_scrollGem != null)
        {
            m_scrollGem.SetInit(gem);
        }

        if (m_scrollCoin != null)
        {
            m_scrollCoin.SetInit(coin);
        }
    }

    /// <summary>
    /// 接收到 SC 消息时, 更新当前货币数量
    /// </summary>
    private void UpdateTopCurrency(int gem, int coin)
    {
        Debug.LogFormat("更新货币数量 gem : {0}, coin : {1}", gem, coin);
        if (m_scrollGem != null)
        {
            // The gain clip plays only when the new total exceeds the counter's current target,
            // e.g. EndNum 100 and gem 150. A drop or an equal value just retargets the counter
            // with no clip.
            if (gem > m_scrollGem.EndNum && m_animGem != null)
            {
                m_animGem.Play("Anim_get_coin");
            }
            m_scrollGem.EndNum = gem;
        }

        if (m_scrollCoin != null)
        {
            if (coin > m_scrollCoin.EndNum && m_animCoin != null)
            {
                m_animCoin.Play("Anim_get_coin");
            }
            m_scrollCoin.EndNum = coin;
        }
    }

    #endregion

    #region 事件绑定
    /// <summary>
    /// 右上角设置按钮
    /// </summary>
    private void OnCilckSeting()
    {
        uiSettingBtn = GoHelper.Get <Button> (transform, "btn_set");
        if (uiSettingBtn != null)
        {
            // Settings opens on every click; the click sound plays only if a SettingMediator
            // already existed before Show was called.
            uiSettingBtn.onClick.AddListener(() =>
            {
                SettingMediator _mediator = (SettingMediator)AppFacade.Instance.RetrieveMediator(SettingMediator.NAME);
                UIMgr.Instance.Show<SettingView>();
                if (_mediator!=null)
                {
                    MgrHelper.Sound.PlayOnClick();
                }
            });
        }
    }

    private void OnClickCoin()
    {
        Transform _transform = GoHelper.Get<Transform>(transform, "img_bg_coin");

        if (_transform == null)
            return;

        uiCoinBtn = GoHelper.Get<TButton>(_transform, "btn_add");
        if (uiCoinBtn != null)
        {
            // The two add buttons open the store on different tabs: Coin here, and Purchase for
            // gems.
            uiCoinBtn.onClick.AddListener(() =>
            {
                UIMgr.Instance.Show<StoreView>(enStoreTab.Coin);
            });
        }
    }

    private void OnClickGem()
    {
        Transform _transform = GoHelper.Get<Transform>(transform, "img_bg_gem");

        if (_transform == null)
            return;

        uiGemBtn = GoHelper.Get<TButton>(_transform, "btn_add");
        if (uiGemBtn != null)
        {
            uiGemBtn.onClick.AddListener(() =>
            {
                UIMgr.Instance.Show<StoreView>(enStoreTab.Purchase);
            });
        }
	}

	#endregion

	#region  override 系统方法

	/// <summary>
	/// These overrides do nothing, so the bar ignores being covered, sent to the background or the
	/// back key.
	/// </summary>
	public override void OnPopfront()
	{
	}

	public override void OnBackground()
	{
	}

	public override void OnkeyDownBack()
	{
	}

	public override void Awake(GameObject go)
	{
		base.Awake(go);

        // 屏幕适配
        go.AddComponent<ScreenSafeAreaAdapter>();

		AppFacade.Instance.SendNotification("COMMAND_UI_TOPVIEW", this);

        // InitView runs once here; Active later fills the counters it creates.
        this.InitView();
	}

	public override void Active()
	{
		base.Active();

        // The counters are set without scrolling on each show, then the init notice refreshes
        // battery and signal through the mediator.
        SetTopCurrency(false);

        AppFacade.Instance.SendNotification("VIEW_UI_TOP_INIT_VIEW");
	}

	public override void Hide()
	{
		base.Hide();
	}
	#endregion
}
