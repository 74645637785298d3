/*
 * Drives the local player's side of a card table UI: the hand, the played-cards area, the turn
 * clock, the play/pass/reset/hint buttons and the row of combination-tip buttons. InitTransform
 * must run first, because it finds every child node by name, attaches the CardSelect,
 * FunctionAutoPlayView and DisplayCardView components, and registers the click listeners. Button
 * clicks do not act locally. They reset the selection where needed and send AppFacade
 * notifications, such as move requests carrying the selected cards or tip requests. Table-side
 * calls (SetGameInit, DoPlayCards, Pass, Reset, SetActiveCtrl) then open or close the panel, stop
 * the clock and redraw the cards. The CardSelect handle holds the hand and its current selection,
 * and almost every path goes through it.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayMeView : MonoBehaviour
{
	//ctrl
	private GameObject m_ctrlGo;
	private TButton m_passBtn;
	private TButton m_resetBtn;
	private TButton m_TipsBtn;
	private TButton m_playBtn;
	private Image   m_passImg;
	private Image   m_resetImg;
	private Image   m_TipsImg;
	private Image   m_playImg;
	//拍枪区域
	private Transform m_panSpecialCard;
	//tipsCtrl
	private GameObject m_tipsCtrlGo;
	private Transform m_pair;
	private Transform m_three;
	private Transform m_straight;
	private Transform m_sameColor;
	private Transform m_gourd;
	private Transform m_fourOfaKind;
	private Transform m_straightFlush;

	private Transform m_handCardsList;    //包含手牌的list
	private Transform m_playCardsList;    //要出的牌的list
	
	private GameObject  m_clockGo;
	private Image		m_clockImg;

	//ai帮忙出牌相关
	private GameObject m_aiHelpGo;
	//跳过图片
	private Image m_passTips;
	private TimerHelper m_TimerHelper;
    private GameObject m_1stPlayTips;
    private GameObject m_next1stPlayTips;
    private TMPro.TextMeshProUGUI m_txtTips;
    private Transform m_noCardSuitTips;
    private Transform m_lastOneTips;
    //cardSelect
    private CardSelect m_selectHandle;
    private FunctionAutoPlayView m_autoPlayView;
    private DisplayCardView m_displayCardView;

	public PlayMeView()
	{
	}
    /// <summary>
    /// Returns the view to an idle state. SetActiveCtrl(false) may start the out animation, but the
    /// panel object is switched off directly at the end, so it is hidden at once whether or not
    /// that animation has run.
    /// </summary>
    public void Reset()
    {
        EndClock();
        ClearPlayCards();
        SetActiveCtrl(false);
        SetActiveTipsCtrl(false);
        SetLastOneTipsActive(false);
        ClearHandCards();
        m_1stPlayTips.SetActive(false);
        m_next1stPlayTips.SetActive(false);
        HideAutoPlay();
        m_ctrlGo.SetActive(false);
    }
    public void ClearHandCards()
    {
        m_selectHandle.Clear();
    }
    public void ClearPlayCards()
    {
        GoHelper.ClearChild(m_playCardsList);
        GoHelper.ClearChild(m_panSpecialCard);
    }
    /// <summary>
    /// Only the Me seat is checked below, whatever site is passed. The site is just forwarded to
    /// SetGameCtrl.
    /// </summary>
    public void SetGameInit(enTableSite site, int timeout, GameBtnCtrl btnCtrl, bool nextPlayerOneCardsTips)
    {
        Debug.Log("我开始出牌了");
        ClearPlayCards();
        // The clock is started even when the control panel stays closed below; the player's own
        // clock sounds in its last seconds, the other seats' clocks are silent.
        B2TableUtil.StartClock(m_clockGo, m_TimerHelper, timeout, true);

        Player p = MgrHelper.Table.GetPlayer(enTableSite.Me);
        //最后出1单的时候有个孤注一掷的提示
        //这时候，不打开控制面板里面正常操作的按钮，也不显示AI出牌
        if (MgrHelper.Table.IsLastOneSuitValid(p))
        {
        }
        else
        {
            SetGameCtrl(site, btnCtrl, nextPlayerOneCardsTips);
        }
    }
    public void SetGameCtrl(enTableSite site, GameBtnCtrl btnCtrl, bool nextPlayerOneCardsTips)
    {
        SetActiveCtrl(true, btnCtrl, nextPlayerOneCardsTips);
    }
    /// <summary>
    /// The site argument is not used; the win effect always plays on this view's own played-cards
    /// list.
    /// </summary>
    public void ShowWinEffect(enTableSite site, float delay, float durtion)
    {
        B2TableUtil.ShowWin(m_playCardsList, delay, durtion);
    }
    /// <summary>
    /// The clock is stopped first, then the selection is cleared and the tip and play-button state
    /// refreshed through OnClick_Reset, and only then is the pass shown on the played-cards list.
    /// </summary>
    public void Pass()
    {
        EndClock();
        OnClick_Reset();
        B2TableUtil.DoPass(m_playCardsList);
    }
    public void EndClock()
    {
        B2TableUtil.EndClock(m_clockGo, m_TimerHelper);
    }

	// cards不为null时候，代表出牌，为null为不牌
	public void DoPlayCards(Player player, CardListVo cards)
	{
		// The selection is reset before the cards leave the hand, so no selected state is left on
		// the removed cards. The hand rect is re-fitted last, after the hand has shrunk.
		EndClock();
		m_selectHandle.Reset();

		m_selectHandle.RemoveHandCards(cards);
		ShowCards(cards, player);
		NotifyHandCardsRect();
    }

	/// <summary>
	/// 在倒牌区域显示牌
	/// </summary>
    private void ShowCards(CardListVo cards, Player player)
    {
        m_displayCardView.ShowCards(player, cards);
    }

    // 通知剩余手牌区域调整位置
    public void NotifyHandCardsRect()
    {
        // Only an active auto-play view is re-fitted over the remaining hand; while it is hidden,
        // hand size changes are ignored here.
        if (m_autoPlayView != null && m_autoPlayView.IsActive())
        {
            m_autoPlayView.AdaptiveRect(m_handCardsList);
        }
    }
    public void OnClickCards(CardListVo tipsCards)
    {
        m_selectHandle.OnSelectCards(tipsCards);
    }
    //状态恢复
    public void SetActiveTipsCtrl(Dictionary<enB2Rule, bool> dict)
    {
        // Only the rules present in the dictionary change state; tip buttons whose rule is missing
        // keep their current state, and keys without a case here are ignored. Flush drives the
        // same-colour button and FourWithSingle the four-of-a-kind button.
        foreach (KeyValuePair<enB2Rule, bool> pair in dict)
        {
            switch (pair.Key)
            {
                case enB2Rule.Pair:
                    B2TableUtil.SetActiveTipsCtrlBtnState(pair.Value, m_pair);
                    break;
                case enB2Rule.Three:
                    B2TableUtil.SetActiveTipsCtrlBtnState(pair.Value, m_three);
                    break;
                case enB2Rule.Straight:
                    B2TableUtil.SetActiveTipsCtrlBtnState(pair.Value, m_straight);
                    break;
                case enB2Rule.Flush:
                    B2TableUtil.SetActiveTipsCtrlBtnState(pair.Value, m_sameColor);
                    break;
                case enB2Rule.Gourd:
                    B2TableUtil.SetActiveTipsCtrlBtnState(pair.Value, m_gourd);
                    break;
                case enB2Rule.FourWithSingle:
                    B2TableUtil.SetActiveTipsCtrlBtnState(pair.Value, m_fourOfaKind);
                    break;
                case enB2Rule.StraightFlush:
                    B2TableUtil.SetActiveTipsCtrlBtnState(pair.Value, m_straightFlush);
                    break;
            }
        }
    }
    public void ClearTableCards()
    {
        ClearHandCards();
        ClearPlayCards();
    }
    /// <summary>
    /// Must be called once. Each call adds new FunctionAutoPlayView, DisplayCardView and
    /// TimerHelper components and registers every button listener again, so a second call would
    /// fire each click twice.
    /// </summary>
    public void InitTransform()
    {
        m_handCardsList = GoHelper.Get<Transform>(this.transform, "hand_cards");
        m_playCardsList = GoHelper.Get<Transform>(this.transform, "play_me");
        m_pair = GoHelper.Get<Transform>(this.transform, "item_pair");
        // The Three tip button is looked up under the node name "item_straight_three".
        m_three = GoHelper.Get<Transform>(this.transform, "item_straight_three");
        m_straight = GoHelper.Get<Transform>(this.transform, "item_straight");
        m_sameColor = GoHelper.Get<Transform>(this.transform, "item_samecolor");
        m_gourd = GoHelper.Get<Transform>(this.transform, "item_gourd");
        m_fourOfaKind = GoHelper.Get<Transform>(this.transform, "item_fourakind");
        m_straightFlush = GoHelper.Get<Transform>(this.transform, "item_straight_flush");
        m_tipsCtrlGo = GoHelper.GetGo(this.transform, "go_play_tips");
        m_ctrlGo = GoHelper.GetGo(this.transform, "go_play_ctrl");
        m_1stPlayTips = GoHelper.GetGo(this.transform, "node_tips_1");
        m_next1stPlayTips = GoHelper.GetGo(this.transform, "node_tips_2");
        m_txtTips = GoHelper.Get<TextMeshProUGUI>(m_next1stPlayTips.transform, "txt_play_tips");
        m_lastOneTips = GoHelper.Get<Transform>(this.transform, "img_bg_last_one");
		m_panSpecialCard = GoHelper.Get<Transform>(this.transform, "pan_special_card");
		// Anything left under the special-card area in the prefab is removed before
		// DisplayCardView is given this area.
		GoHelper.ClearChild(m_panSpecialCard);

		m_passBtn = GoHelper.Get<TButton>(this.transform, "btn_pass");
		m_passImg = GoHelper.Get<Image>(m_passBtn.transform, "img_bg");
		m_resetBtn = GoHelper.Get<TButton>(this.transform, "btn_reset");
		m_resetImg = GoHelper.Get<Image>(m_resetBtn.transform, "img_bg");
		m_TipsBtn = GoHelper.Get<TButton>(this.transform, "btn_hint");
		m_TipsImg = GoHelper.Get<Image>(m_TipsBtn.transform, "img_bg");
		m_playBtn = GoHelper.Get<TButton>(this.transform, "btn_play");
		m_playImg = GoHelper.Get<Image>(m_playBtn.transform, "img_bg");

		m_clockGo = GoHelper.GetGo(this.transform, "game_clock");
		// The clock is optional. If its node or its text is missing, m_TimerHelper stays null, and
		// the clock stays hidden until B2TableUtil.StartClock shows it.
		if (m_clockGo != null)
		{
			m_clockImg = GoHelper.Get<Image>(m_clockGo.transform, "fill_count");
			var t = GoHelper.Get<TextMeshProUGUI>(m_clockGo.transform, "txt_num");
			if (t != null)
			{
				m_TimerHelper = t.gameObject.AddComponent<TimerHelper>();
				m_TimerHelper.SetBegin(10, false);
			}
			m_clockGo.SetActive(false);
		}
		m_aiHelpGo = GoHelper.GetGo(this.transform, "img_bg_ai");
		if (m_aiHelpGo != null)
		{
			m_aiHelpGo.SetActive(false);
		}
		m_passTips = GoHelper.Get<Image>(this.transform, "img_tips");
		if (m_passTips != null)
		{
			m_passTips.gameObject.SetActive(false);
		}

        m_noCardSuitTips = GoHelper.Get<Transform>(transform, "no_card_suit_tips");
        if (m_noCardSuitTips != null)
        {
            m_noCardSuitTips.gameObject.SetActive(false);
        }
		Transform trans = GoHelper.Get<Transform>(this.transform, "cards_select_rect");
		// An existing CardSelect on the node is reused and only added when absent. The selection
		// starts disabled until SetActiveCtrl enables it.
		m_selectHandle = trans.GetComponent<CardSelect>();
		if (m_selectHandle == null)
		{
			m_selectHandle = trans.gameObject.AddComponent<CardSelect>();
		}
		m_selectHandle.Init(m_handCardsList, this);
		m_selectHandle.SetIsActive(false);

        //自动出牌组件
        trans = GoHelper.Get<Transform>(transform, "UIAutoPlay");
        // The auto-play view is attached to the "UIAutoPlay" node and hidden right away;
        // StartAutoPlay shows it later.
        m_autoPlayView = trans.gameObject.AddComponent<FunctionAutoPlayView>();
        m_autoPlayView.Initwidget();
        m_autoPlayView.Hide();
        m_displayCardView = this.gameObject.AddComponent<DisplayCardView>();
        // The display view receives both the normal played-cards list and the special-card area,
        // so ShowCards can place cards in either.
        m_displayCardView.SetCardContent(enTableSite.Me, m_playCardsList, m_panSpecialCard);
        
        RegisterListener();
	}

    public void SetAIAnimator(bool bHigh)
    {
        m_autoPlayView.SetAIAnimator(bHigh);
    }
    public void DealCards(List<CardVo> cards, float interval, DealCallBack callback)
    {
        m_selectHandle.DealCards(cards, interval, callback);
	}
    public void DealCardsEnd()
    {
        DealWithPlayTips();
    }
    /// <summary>
    /// When shown, the overlay is moved onto the hand and sized to the hand's sizeDelta so that it
    /// covers the hand. The selection is then reset so that no cards stay picked while the player
    /// cannot play.
    /// </summary>
    private void NoCardSuitEffect(bool active)
    {
        if (m_noCardSuitTips != null)
        {
            m_noCardSuitTips.gameObject.SetActive(active);
            if (active)
            {
                m_noCardSuitTips.position = m_handCardsList.position;

                RectTransform rect = m_noCardSuitTips.GetComponent<RectTransform>();
                RectTransform handRect = m_handCardsList.GetComponent<RectTransform>();
                rect.sizeDelta = handRect.sizeDelta;
                
                OnClick_Reset();
            }
        }
    }
    public void Hide1stTips()
    {
        m_1stPlayTips.SetActive(false);
        m_next1stPlayTips.SetActive(false);
    }
    /// <summary>
    /// Reads the first-move state from the shared CommonTableProxy. When stateData is null, both
    /// tip nodes are left as they were.
    /// </summary>
    public void DealWithPlayTips()
    {
        CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        StateDataVo vo = proxy.stateData;
        if (vo != null)
        {
            // Both tips are hidden first, so at most one shows. The firstRule values "rank3",
            // "winer" and "talent" each pick one tip; any other value leaves both hidden.
            if (vo.isFirst)
            {
                m_1stPlayTips.SetActive(false);
                m_next1stPlayTips.SetActive(false);
                if (vo.firstRule == "rank3")
                {
                    m_1stPlayTips.SetActive(true);
                }
                else if (vo.firstRule == "winer")
                {
                    m_next1stPlayTips.SetActive(true);
                    UIHelper.SetText(m_txtTips, I18nCfg.GetI18n("txt_last_term_win"));
                }
                else if (vo.firstRule == "talent")
                {
                    m_next1stPlayTips.SetActive(true);
                    // The talent text comes from the role config for the auto-position talent, not
                    // from the i18n table used in the branch above.
                    LanguageVo lvo = RoleCfg.GetTalentTips((int)enTalentType.Attr_AutoPosition);
                    UIHelper.SetText(m_txtTips, lvo);
                }
            }
            else
            {
                m_1stPlayTips.SetActive(false);
                m_next1stPlayTips.SetActive(false);
            }

        }
    }

    //最后一手牌
    private void SetLastOneTipsActive(bool bActive)
    {
        if (m_lastOneTips)
        {
            m_lastOneTips.gameObject.SetActive(bActive);
        }
    }
    //注册监听
    private void RegisterListener()
    {
        // The four main buttons are wired only if they were found. Unity's implicit bool treats a
        // missing or destroyed component as false.
        if (m_passBtn)
        {
            m_passBtn.onClick.AddListener(OnClick_Pass);
        }
        if (m_resetBtn)
        {
            m_resetBtn.onClick.AddListener(OnClick_Reset);
        }

        if (m_TipsBtn)
        {
            m_TipsBtn.onClick.AddListener(OnClick_Tips);
        }
        if (m_playBtn)
        {
            m_playBtn.onClick.AddListener(OnClick_Play);
        }
		//直接在预设里另加一个button
		Button btn = null;
        // The tip buttons use a separate Button component on each item node, not TButton.
        btn = m_pair.GetComponent<Button>();
        btn.onClick.AddListener(OnClick_Pair);

        btn = m_three.GetComponent<Button>();
        btn.onClick.AddListener(OnClick_Three);
        btn = m_straight.GetComponent<Button>();
        btn.onClick.AddListener(OnClick_Straight);
        btn = m_sameColor.GetComponent<Button>();
        btn.onClick.AddListener(OnClick_Flush);
        btn = m_gourd.GetComponent<Button>();
        btn.onClick.AddListener(OnClick_Gourd);
        btn = m_fourOfaKind.GetComponent<Button>();
        btn.onClick.AddListener(OnClick_FourSingle);
        btn = m_straightFlush.GetComponent<Button>() ;
        btn.onClick.AddListener(OnClick_StraightFlush);
        // The control panel starts hidden; SetActiveCtrl(true) turns it on later.
        m_ctrlGo.gameObject.SetActive(false);
    }


    //controller
    public void OnClick_Pass()
    {
        // Passing first clears the selection and resets the tips, then sends a Pass move with an
        // empty card list.
        OnClick_Reset();
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_SEND_MOVE_REQ",
            new KeyValuePair<enPlayOperationType,List<CardVo>>(enPlayOperationType.Pass, new List<CardVo>()));
    }
    public void OnClick_Reset()
    {
        m_selectHandle.Reset();
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_TIPS_RESET", null);
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_UPDATE_BTN_PLAY", null);
    }
    private void OnClick_Tips()
    {
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_TIPS_CARDS");
    }
    private void OnClick_Play()
    {
        // The current selection is sent as is; this view does no checking of the combination
        // before the request.
        List<CardVo> cards = GetSelectCards();
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_SEND_MOVE_REQ",
                new KeyValuePair<enPlayOperationType, List<CardVo>>(enPlayOperationType.Play, cards));
    }
    /// <summary>
    /// The reset button is not touched here; SetActiveCtrl sets it from btnCtrl.play.
    /// </summary>
    public void UpdateCtrlBtnState(bool active)
    {
        m_playBtn.interactable   = active;
        m_passBtn.interactable   = active;
        m_TipsBtn.interactable   = active;
    }
    public void UpdateBtn_Play(bool active)
    {
        m_playBtn.interactable = active;
        //spr
        if (m_playImg)
        {
            // A null material restores the image's default look, and the shared gray material
            // marks the button as disabled.
            m_playImg.material = active ? null : PathUtil.GetGrayMaterial();
        }
    }


    //tips
    public List<CardVo> GetSelectCards()
    {
        return m_selectHandle.GetSelectCards();
    }
    private void OnClick_StraightFlush()
    {
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_TIPS_STRAIGHT_FLUSH");
    }
    private void OnClick_FourSingle()
    {
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_TIPS_FOUR_SINGLE");
    }
    private void OnClick_Gourd()
    {
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_TIPS_GOURD");
    }
    private void OnClick_Straight()
    {
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_TIPS_STRAIGHT");
    }
    private void OnClick_Pair()
    {
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_TIPS_PAIR");
    }
    private void OnClick_Flush()
    {
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_TIPS_FLUSH");
    }
    private void OnClick_Three()
    {
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_TIPS_THREE");
    }

    //prize游戏全开
    public void SetActiveTipsCtrl(bool active)
    {
        B2TableUtil.SetActiveTipsCtrlBtnState(active, m_pair);
        B2TableUtil.SetActiveTipsCtrlBtnState(active, m_three);
        B2TableUtil.SetActiveTipsCtrlBtnState(active, m_straight);
        B2TableUtil.SetActiveTipsCtrlBtnState(active, m_sameColor);
        B2TableUtil.SetActiveTipsCtrlBtnState(active, m_gourd);
        B2TableUtil.SetActiveTipsCtrlBtnState(active, m_fourOfaKind);
        B2TableUtil.SetActiveTipsCtrlBtnState(active, m_straightFlush);
    }
    public void StartAutoPlay(bool showTips)
    {
        if (m_autoPlayView != null)
        {
            m_autoPlayView.StartAutoPlay(showTips);
        }
        
    }
    public void StopAutoPlay(bool showTips)
    {
        if (m_autoPlayView != null)
        {
            m_autoPlayView.StopAutoPlay(showTips);
        }
    }
    public void HideAutoPlay()
    {
        if (m_autoPlayView != null)
        {
            m_autoPlayView.Hide();
        }
    }

    //prize游戏全开
    public void SetActiveCtrl(bool active, GameBtnCtrl btnCtrl = null, bool nextPlayerOneCardsTips = false)
    {
        // Only opening is blocked while AI auto-play is on; closing (active false) still runs in
        // full, so the panel can be hidden during auto-play.
        if (GameCacheData.IsOpenAutoPlay && active)//AI出牌打开时，不处理myCtrl区域
        {
            return;
        }

        Debug.Log("----- SetActiveMeCtrl");
        if (m_tipsCtrlGo != null)
        {
            m_tipsCtrlGo.SetActive(active);
        }

        if (m_ctrlGo != null)
        {
            // The panel object must be active before its Animator can play. When closing a panel
            // that is already inactive, nothing is animated and the button states are left
            // unchanged.
            if (!m_ctrlGo.activeSelf && active)
            {
                m_ctrlGo.SetActive(true);
            }
            if (m_ctrlGo.activeSelf)
            {
                Animator ani = m_ctrlGo.GetComponent<Animator>();
                if (ani)
                {
                    // The in animation enables play, pass and hint, and the out animation disables
                    // them. The btnCtrl block below runs later and overrides reset, hint and pass,
                    // so it must stay after this step.
                    if (active)
                    {
                        UpdateCtrlBtnState(true);
                        ani.Play("play_ctrl_in");
                    }
                    else
                    {
                        UpdateCtrlBtnState(false);
                        ani.Play("play_ctrl_out");
                    }
                }
            }
        }

        // Example: with play false and pass true, reset is grayed and non-interactive and hint
        // stays interactive. The selection below is disabled, the no-card overlay is shown unless
        // auto-play is on, and only pass stays usable.
        if (btnCtrl != null)
        {
            if (m_resetBtn != null)
            {
                m_resetBtn.interactable = btnCtrl.play;
                if (m_resetImg != null)
                {
                    m_resetImg.material =btnCtrl.play? null:PathUtil.GetGrayMaterial();
                }
            }
            if (m_TipsBtn != null)
            {
                m_TipsBtn.interactable = true;
            }
            // Sent before pass is set, so listeners that react to the card click see the panel
            // after the reset and hint updates.
            AppFacade.Instance.SendNotification("VIEW_B2_TABLE_ON_CLICK_CARD");
            if (m_passBtn != null)
            {
                m_passBtn.interactable = btnCtrl.pass;
                // m_passImg is used without a null check, unlike m_resetImg above.
                m_passImg.material = btnCtrl.pass ?  null : PathUtil.GetGrayMaterial();
            }
        }

        // With no btnCtrl, for example from Reset calling SetActiveCtrl(false), the overlay is
        // hidden and the selection is enabled, whatever the active flag is.
        if (btnCtrl == null)
        {
            NoCardSuitEffect(false);
            m_selectHandle.SetIsActive(true);
        }
        else
        {
            m_selectHandle.SetIsActive(btnCtrl.play);
            if (!GameCacheData.IsOpenAutoPlay)//AI出牌打开时一定不会进入这个逻辑，游戏中不出左右手牌
            {
                NoCardSuitEffect(!btnCtrl.play);
            }
        }

        // The last-one tip is hidden in every case except when play is allowed and the next player
        // has a single card left; in that case it keeps whatever state it already has.
        if (btnCtrl != null && btnCtrl.play && nextPlayerOneCardsTips)
        {
        }
        else
        {
            SetLastOneTipsActive(false);
        }
    }
}
