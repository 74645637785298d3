/*
 * Level-up popup. On Awake it sends itself through COMMAND_LEVEL_UP, binds the level, coin, gem
 * and next-level widgets, and wires the coin and gem buttons to item detail popups. Active sends
 * VIEW_LEVEL_UP_INIT with the integer level held in Data and plays the opening animation, while
 * the Set methods fill in the shown values. The confirm button sends VIEW_LEVEL_UP_GET_REWARD,
 * plays currency effects for the visible rewards and the closing animation, then hides the view
 * after one second. Hiding asks the hall to check its view queue.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpView : UIView
{
    private Animator m_anim;

    private TextMeshProUGUI m_level;
    private Transform m_txtNextLevelTitle;
    private TextMeshProUGUI m_txtNextLevel;

    /// <summary>
    /// Shared with the coin button's detail popup; SetCoin overwrites its quantity, so the popup
    /// shows the amount granted on this level-up.
    /// </summary>
    private RewardCfgVo coinReward = ItemUtil.GetCoin();

    private Transform m_coin;
    public Text m_txtCoin;
    private TextMeshProUGUI m_coinNum;

    private RewardCfgVo gemReward = ItemUtil.GetGem();

    private Transform m_gem;
    private Text m_txtGem;
    private TextMeshProUGUI m_gemNum;

    /// <summary>
    /// The command is registered here so the notification sent in Awake has a handler.
    /// </summary>
    public LevelUpView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_LvUp";
        UIPath = PathUtil.GetUIPath(UIName);

        /// 注册command
        AppFacade.Instance.RegisterCommand("COMMAND_LEVEL_UP", typeof(LevelUpCommand));
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);

        // Passes this view as the body, so the LevelUpCommand registered in the constructor
        // receives it before the widgets below are bound.
        AppFacade.Instance.SendNotification("COMMAND_LEVEL_UP", this);

        m_level = GoHelper.Get<TextMeshProUGUI>(transform,"txt_lv");

        m_coin = GoHelper.Get<Transform>(transform, "img_bg_coin");
        m_txtCoin = GoHelper.Get<Text>(m_coin, "txt_coin");
        m_coinNum = GoHelper.Get<TextMeshProUGUI>(m_coin, "txt_coin_num");

        TButton buttonCoin = m_coin.GetComponent<TButton>();
        buttonCoin.onClick.RemoveAllListeners();
        buttonCoin.onClick.AddListener(() =>
        {
            DetailViewUtil.Open(coinReward, varBridge.ViewLocalLayerRoot);
        });

        m_gem = GoHelper.Get<Transform>(transform, "img_bg_gem");
        m_txtGem = GoHelper.Get<Text>(m_gem, "txt_gem");
        m_gemNum = GoHelper.Get<TextMeshProUGUI>(m_gem, "txt_gem_num");

        TButton buttonGem = m_gem.GetComponent<TButton>();
        buttonGem.onClick.RemoveAllListeners();
        buttonGem.onClick.AddListener(() =>
        {
            DetailViewUtil.Open(gemReward, null);
        });

        TButton sureBtn = GoHelper.Get<TButton>(transform, "btn_sure");
        sureBtn.onClick.RemoveAllListeners();
        // Sends the reward notification first, then runs the local effects and close sequence.
        sureBtn.onClick.AddListener(() =>
        {
            AppFacade.Instance.SendNotification("VIEW_LEVEL_UP_GET_REWARD");
            OnRewardSuccess();
        });

        m_txtNextLevel = GoHelper.Get<TextMeshProUGUI>(transform, "txt_lv_next");
        m_txtNextLevelTitle = GoHelper.Get<Transform>(transform, "txt_explan");
        m_anim = transform.GetComponent<Animator>();
    }

    public override void Active()
    {
        base.Active();
        // Data must hold a boxed int, because the unboxing cast throws for any other type or for
        // null.
        AppFacade.Instance.SendNotification("VIEW_LEVEL_UP_INIT", (int)Data);
        m_anim.Play("Anim_UILvUP_on");
    }

    public override void Refresh()
    {
        base.Refresh();
    }
    
    public override void Hide()
    {
        base.Hide();
        // Closing this popup lets the hall go on to whatever view is queued next.
        AppFacade.Instance.SendNotification("VIEW_HALL_CHECK_VIEW_QUEUE");
    }

    /// <summary>
    /// Effects play only for the reward rows that SetCoin or SetGem left active. The view hides
    /// after a 1-second interval, which leaves the off animation time to play.
    /// </summary>
    public void OnRewardSuccess()
    {
        if (m_coin.gameObject.activeSelf)
        {
            EfxUtil.ShowCoin(m_coin.transform);
        }
        if (m_gem.gameObject.activeSelf)
        {
            EfxUtil.ShowGem(m_gem.transform);
        }

        AppFacade.Instance.SendNotification("VIEW_CURRENCY_ANIMATION", 1.6f);

        m_anim.Play("Anim_UILvUP_off");

        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(1f);
        sequence.OnComplete(() =>
        {
            Hide();
        });
    }

    public void SetLevel(int level)
    {
        if (m_level != null)
        {
            UIHelper.SetText(m_level, level.ToString());
        }
    }

    /// <summary>
    /// A zero or negative amount hides both the coin node and its parent. For example, SetCoin(50)
    /// stores 50 in coinReward, shows both nodes, and sets the label and the "50" text.
    /// </summary>
    public void SetCoin(int coin)
    {
        if (coin <= 0)
        {
            m_coin.gameObject.SetActive(false);
            m_coin.parent.gameObject.SetActive(false);
        }
        else
        {
            coinReward.quantity = coin;
            m_coin.gameObject.SetActive(true);
            m_coin.parent.gameObject.SetActive(true);
            UIHelper.SetText(m_txtCoin, I18nCfg.GetI18n("txt_coin"));
            UIHelper.SetText(m_coinNum, coin.ToString());
        }
    }

    /// <summary>
    /// Mirrors SetCoin for gems, including hiding the parent row when the amount is 0 or less.
    /// </summary>
    public void SetGem(int gem)
    {
        if (gem <= 0)
        {
            m_gem.gameObject.SetActive(false);
            m_gem.parent.gameObject.SetActive(false);
        }
        else
        {
            gemReward.quantity = gem;
            m_gem.gameObject.SetActive(true);
            m_gem.parent.gameObject.SetActive(true);
            UIHelper.SetText(m_txtGem, I18nCfg.GetI18n("txt_gem"));
            UIHelper.SetText(m_gemNum, gem.ToString());
        }
    }

    public void SetNextRewardLevel(int level)
    {
        ServCfgProxy m_servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        // Levels outside 1..max_level hide the next-level text and its title. With a max_level of
        // 30, both level 0 and level 31 hide them.
        if (level <= 0 || level > m_servProxy.Cfg.User.max_level)
        {
            m_txtNextLevel.gameObject.SetActive(false);
            m_txtNextLevelTitle.gameObject.SetActive(false);

            return;
        }

        if (m_txtNextLevel != null)
        {
            m_txtNextLevel.gameObject.SetActive(true);
            m_txtNextLevelTitle.gameObject.SetActive(true);
            UIHelper.SetText(m_txtNextLevel, level.ToString());
        }
    }
}
