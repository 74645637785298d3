/*
 * Drives the UI for one opponent's seat at a card table: profile, coin balance, talent icons,
 * hand-card count, turn clock, played cards and the status shown between rounds. InitTransform
 * finds the child objects by path and has to run before any other member is used. SetSite has to
 * come first, because the seat enum is handed to the DisplayCardView by value inside
 * InitTransform. SetUserInfo fills or blanks the profile, and SetUserState switches between the
 * matching-status nodes and the playing node. DealCards and DoPlayCards share the pending deal
 * sequence, so a play always stops a deal animation that is still running.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using Spine.Unity;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayOtherView : MonoBehaviour
{
    Transform m_pokerBg;
    Transform m_nameBg;
    Transform m_panSpecialCard;
    /// <summary>
    /// Seat of this view; it is passed to DisplayCardView during InitTransform and sent as the
    /// payload of the gift notification.
    /// </summary>
    enTableSite m_site;

    /// <summary>
    /// Count shown while the deal animation runs; DealCards resets it to 0 and each step adds one.
    /// </summary>
    int m_curCardsNum;
    /// <summary>
    /// The deal step that is still pending, or null when no deal animation is running.
    /// </summary>
    DG.Tweening.Sequence m_dealCardSeq;

    Transform m_playingTransform;
    Text m_lv;
    Text m_name;
    CircleImage m_avatar;
    Transform m_revengeEff;
    Image m_title;
    TextMeshProUGUI m_coin;
    Image m_country;
    Text m_handCardNum;
    TextMeshProUGUI m_clockNum;
    TButton treasureBtn;
    Image treasureImg;
    Image m_cardBg;
    Image m_clockImg;
    Transform m_playCardsList;
    GameObject m_clockGo;
    TimerHelper m_TimerHelper;
    Button m_btnPlayer;
    Transform m_lastOneWarning;

    Transform m_matchingState;
    Transform m_matchingState_Empty;
    Transform m_matchingState_Ready;
    Transform m_matchingState_Clock;
    Transform m_matchingState_Leave;

    DisplayCardView m_displayCardView;

    SkeletonGraphic m_skeleton;
    /// <summary>
    /// Lets the entry animation play only once per occupant; ClearTableCards and SetUserInfo(null)
    /// reset it.
    /// </summary>
    bool m_hasShowEntryEff;

    /// <summary>
    /// Three talent icon slots, filled in order by SetUserInfo.
    /// </summary>
    SkillIconItem[] m_skillItemAry;
    GameObject m_canvs;

    /// <summary>
    /// Looks up every child the other members use, so it must run once before them; each call adds
    /// another treasure click listener.
    /// </summary>
    public void InitTransform()
    {
        m_dealCardSeq = null;
        m_playCardsList = GoHelper.Get<Transform>(transform, "play_cards");

        Transform playerTF = GoHelper.Get<Transform>(transform, "player");
               
        // Profile fields are assigned only when the player node exists.
        if (playerTF != null)
        {
            m_avatar = GoHelper.Get<CircleImage>(playerTF, "img_avatar");
            // The entry skeleton sits under this view's root, not under the player node.
            m_skeleton = GoHelper.Get<SkeletonGraphic>(transform, "anim_go_in");
            // Stops the entry animation overlay from taking clicks meant for the controls beneath
            // it.
            m_skeleton.raycastTarget = false;
            m_revengeEff = GoHelper.Get<Transform>(playerTF, "img_revenge_fx");            
            m_lv = GoHelper.Get<Text>(playerTF, "txt_lv_num");
            m_name = GoHelper.Get<Text>(playerTF, "player_name");
            m_title = GoHelper.Get<Image>(playerTF, "img_title");
            m_country = GoHelper.Get<Image>(playerTF, "img_flag");
            m_cardBg = GoHelper.Get<Image>(playerTF, "bg_poker");
            m_handCardNum = GoHelper.Get<Text>(playerTF, "txt_count_num");
            m_coin = GoHelper.Get<TextMeshProUGUI>(playerTF, "txt_coin");

            m_canvs = GameObject.Find("PopupRoot");
            treasureImg = transform.Find("img_treasure").GetComponent<Image>();
            treasureImg.gameObject.SetActive(false);
            treasureBtn = treasureImg.transform.GetComponent<TButton>();

            // Adds a TButton when the icon lacks one, so the click listener below always has a
            // target.
            if (treasureBtn == null)
            {
                treasureBtn = treasureImg.gameObject.AddComponent<TButton>();
            }
            treasureBtn.onClick.AddListener(() =>
            {
                AppFacade.Instance.SendNotification("VIEW_B2_TABLE_CLICK_TREASURE");
            });

            // Keeps the treasure icon hidden until SetUserInfo shows it for an occupied seat.
            SetTreasureFlag(null, true);

            SetRevengeEffActive(false);
            m_pokerBg = GoHelper.Get<Transform>(playerTF, "bg_poker");
            // The card background stays hidden until SetUserInfo or the state methods show it.
            m_pokerBg.gameObject.SetActive(false);
            m_nameBg = GoHelper.Get<Transform>(playerTF, "img_info_bg");
        }

        m_playingTransform = GoHelper.Get<Transform>(transform, "node_play");

        Transform actPlayTF = playerTF.Find("btn_click/img_info_bg/skill_info");
        // The slot names are built from i + 1 with a leading zero, so i = 0 finds skill_01 and i =
        // 2 finds skill_03.
        m_skillItemAry = new SkillIconItem[3];
        Transform gridItemTF = actPlayTF.Find("grid");
        for (int i = 0; i < m_skillItemAry.Length; i++)
        {
            Transform skillTF = gridItemTF.Find(string.Format("skill_0{0}", i + 1));
            SkillIconItem skill = new SkillIconItem(skillTF);
            // Slots start hidden; SetUserInfo shows only those that receive a talent.
            skill.JustHide();
            m_skillItemAry[i] = skill;
        }

        m_clockGo = GoHelper.GetGo(m_playingTransform, "game_clock");
        if (m_clockGo != null)
        {
            m_clockImg = GoHelper.Get<Image>(m_clockGo.transform, "fill_count");
            m_clockNum = GoHelper.Get<TextMeshProUGUI>(m_clockGo.transform, "txt_num");
            if (m_clockNum != null)
            {
                // The turn-clock countdown lives on the number text and starts at 10 until
                // SetGameInit gives the real timeout.
                m_TimerHelper = m_clockNum.gameObject.AddComponent<TimerHelper>();
                m_TimerHelper.SetBegin(10);
            }
            m_clockGo.SetActive(false);
        }
        m_panSpecialCard = GoHelper.Get<Transform>(transform, "pan_special_card");
        // Removes any leftover children from the special-card panel before play starts.
        GoHelper.ClearChild(m_panSpecialCard);

        m_btnPlayer = GoHelper.Get<Button>(transform, "player");
        m_lastOneWarning = GoHelper.Get<Transform>(transform, "pan_last");
        // Starting hidden matters, because SetLastOneWarningActive acts only when the visibility
        // changes.
        m_lastOneWarning.gameObject.SetActive(false);

        m_matchingState = GoHelper.Get<Transform>(transform, "node_status");
        m_matchingState_Ready = GoHelper.Get<Transform>(m_matchingState, "img_ready");
        m_matchingState_Clock = GoHelper.Get<Transform>(m_matchingState, "game_clock");
        m_matchingState_Leave = GoHelper.Get<Transform>(m_matchingState, "img_leave");
        m_matchingState_Empty = GoHelper.Get<Transform>(m_matchingState, "img_waiting");

        // The DisplayCardView is added at runtime and receives the current m_site together with
        // both card containers.
        m_displayCardView = gameObject.AddComponent<DisplayCardView>();
        m_displayCardView.SetCardContent(m_site, m_playCardsList, m_panSpecialCard);
    }

    void SetRevengeEffActive(bool isActive)
    {
        m_revengeEff.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Kill(false) stops the tween without running OnComplete, so the DealingCards chain ends and
    /// the count keeps its last value.
    /// </summary>
    void StopDealCardsSeq()
    {
        if (m_dealCardSeq != null)
        {
            m_dealCardSeq.Kill(false);
            m_dealCardSeq = null;
        }
    }
    /// <summary>
    /// Clearing the entry flag lets the next occupant's entry animation play.
    /// </summary>
    public void ClearTableCards()
    {
        ClearPlayCards();
        SetLastOneWarningActive(false);
        m_hasShowEntryEff = false;
    }

    /// <summary>
    /// A null playerInfo means an empty seat: the backgrounds are hidden, the button is disabled
    /// and the name is blanked.
    /// </summary>
    public void SetUserInfo(TablePlayerInfo playerInfo)
    {
        SetTransformActive(m_pokerBg, playerInfo != null);
        SetTransformActive(m_nameBg, playerInfo != null);
        if (m_btnPlayer != null)
        {
            m_btnPlayer.interactable = playerInfo != null;
        }
        if (m_lv != null)
        {
            UIHelper.SetText(m_lv, playerInfo == null ? string.Empty : playerInfo.profile.level.ToString());
        }
        if (m_title != null)
        {
            m_title.sprite = playerInfo == null ? null : AtlasUtil.GetTitle(TitleCfg.GetImgName(playerInfo.profile.title));
            
        }
        // The avatar object is always shown; an empty seat gets avatar 0.
        m_avatar.gameObject.SetActive(true);
        if (playerInfo == null)
        {
            m_avatar.sprite = AtlasUtil.GetAvatar(0);
            SetRevengeEffActive(false);
            // An argument of 0 takes the hide branch of ShowEntryShowAni, so any entry animation
            // still playing disappears.
            ShowEntryShowAni(0);
            UIHelper.SetText(m_name, string.Empty);
            m_hasShowEntryEff = false;
            treasureImg.gameObject.SetActive(false);
        }
        else
        {
            treasureImg.gameObject.SetActive(true);
            ShowEntryShowAni(playerInfo.entryShow);
            // Clearing the listeners first keeps repeated calls from stacking gift listeners; bots
            // get none, so clicking them does nothing.
            m_btnPlayer.onClick.RemoveAllListeners();
            UIHelper.SetText(m_name, playerInfo.profile.name);
            if (playerInfo.isBot)
            {
                m_avatar.sprite = AtlasUtil.GetRobotAvatar();
                if(MgrHelper.Table.GetTableType() == TableType.CupRoom)
                {
                    UIHelper.SetText(m_name, I18nCfg.GetI18nWithLang("txt_cup_robot_name"));
                }
            }
            else
            {
                m_btnPlayer.onClick.AddListener(() =>
                {
                    AppFacade.Instance.SendNotification("VIEW_B2_TABLE_GIVE_GIFT_UI", m_site);
                });
                m_avatar.sprite = AtlasUtil.GetAvatar(playerInfo.profile.role);
            }
        }

        // Every table-type branch below rewrites this text, so a zero balance ends up shown as 0
        // after the sprite tag.
        int coin = playerInfo == null ? 0 : playerInfo.currency;
        UIHelper.SetText(m_coin, coin == 0 ? string.Empty : coin.ToString());
        // The sprite index depends on the table type, on the race stage for cup rooms and on the
        // room type otherwise; for example, a Normal table with 1200 coins gives
        // "<size=30><sprite=49></size>1200".
        if (MgrHelper.Table.GetTableType() == TableType.Normal)
        {
            UIHelper.SetText(m_coin, string.Format("<size=30><sprite={0}></size>{1}", 49, coin));
        }
        else if (MgrHelper.Table.GetTableType() == TableType.CupRoom)
        {
            CupProxy cupProxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
            if (cupProxy.m_cupRaceStage != enCupRaceStage.FinalRace)
            {
                UIHelper.SetText(m_coin, string.Format("<size=30><sprite={0}></size>{1}", 50, coin));
            }
            else
            {
                UIHelper.SetText(m_coin, string.Format("<size=30><sprite={0}></size>{1}", 55, coin));
            }
        }
        else
        {
            PersonalTableProxy pTProxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
            if(pTProxy.isCoinRoom(pTProxy.GetRoomType()))
            {
                UIHelper.SetText(m_coin, string.Format("<size=30><sprite={0}></size>{1}", 49, coin));
            }
            else
            {
                UIHelper.SetText(m_coin, string.Format("<size=30><sprite={0}></size>{1}", 50, coin));
            }
        }

        // Talents and treasure are updated only for an occupied seat; an empty seat keeps the
        // previous skill slot state.
        if (playerInfo != null)
        {
            ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
            RoleServCfg roleServCfg = servCfgProxy.Cfg.role;

            List<RoleTalentTemplateVo> roleTalentTemplateList = new List<RoleTalentTemplateVo>();
            // Collects talent templates in the grid's enumeration order, skipping cells with no
            // talent and type ids that the server config does not know.
            foreach(var kp in playerInfo.profile.talentGrid)
            {
                var talentInfo = kp.Value.talent;
                if (talentInfo != null)
                {
                    var role_talent = roleServCfg.GetRoleTalent(talentInfo.talentTypeId);
                    if (role_talent == null)
                    {
                        continue;
                    }
                    roleTalentTemplateList.Add(role_talent);
                }
            }

            // The first three templates fill the slots and unused slots are hidden; with two
            // talents, slots 0 and 1 show and slot 2 hides.
            for (int i = 0; i < m_skillItemAry.Length; i++)
            {
                if(i < roleTalentTemplateList.Count)
                {
                    m_skillItemAry[i].SetValue(roleTalentTemplateList[i]);
                    m_skillItemAry[i].JustShow();
                }
                else
                {
                    m_skillItemAry[i].JustHide();
                }
            }

            // isHide keeps its default of false, so the icon is made visible here and greyed out
            // when nothing is equipped.
            SetTreasureFlag(playerInfo.profile.treasure);
        }
        if (m_country != null)
        {
            m_country.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// entryShow selects one of four animations, 1 for the first name through 4 for the last; a
    /// value of 0 or less hides the skeleton.
    /// </summary>
    void ShowEntryShowAni(int entryShow)
    {
        enTableState state = MgrHelper.Table.State;
        // The animation is also suppressed while the table is in the RequestMove or Start state.
        if (entryShow <= 0 || state == enTableState.RequestMove || state == enTableState.Start)
        {
            m_skeleton.gameObject.SetActive(false);
            return;
        }
        if (m_hasShowEntryEff)
        {
            return;
        }
        m_hasShowEntryEff = true;
        m_skeleton.gameObject.SetActive(true);
        string[] spineAry = new string[]
        {
            "go_in_ship",
            "go_in_ufo",
            "go_in_stage",
            "go_in_cloud"
        };
        m_skeleton.AnimationState.SetAnimation(0, spineAry[entryShow-1], false);
        // A separate two-second timer hides the skeleton whatever the length of the Spine
        // animation.
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(2f);
        seq.OnComplete(() =>
        {
            m_skeleton.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Reports whether the entry animation overlay is currently visible.
    /// </summary>
    public bool GetSkeletonActive()
    {
        return m_skeleton.gameObject.activeSelf;
    }

    /// <summary>
    /// Shows the revenge effect only when ClassicTableProxy reports an enemy relationship with this
    /// uid; a null profile hides it.
    /// </summary>
    public void SetRevengeEffect(BriefUserInfoVo profile)
    {
        if (profile != null)
        {
            ClassicTableProxy proxy =
            AppFacade.Instance.RetrieveProxy(ClassicTableProxy.NAME) as ClassicTableProxy;
            SetRevengeEffActive(proxy.isEnemyRelationship(profile.uid));
        }
        else
        {
            SetRevengeEffActive(false);
        }
    }

    public void ClearPlayCards()
    {        
        m_playCardsList.ClearChild();
        m_panSpecialCard.ClearChild();
    }

    /// <summary>
    /// Resets the shown count to 0 and clears played and special cards when the play list exists.
    /// </summary>
    public void ZeroCard()
    {
        SetCardNum(0);
        if (m_playCardsList != null)
        {
            ClearPlayCards();
        }
    }

    public void SetCardNum(int num)
    {
        if (m_handCardNum != null)
            UIHelper.SetText(m_handCardNum, num.ToString());
    }

    /// <summary>
    /// Equipped treasure decides the material and whether the button works, while isHide alone
    /// decides visibility.
    /// </summary>
    public void SetTreasureFlag(List<UserTreasure> treasureList, bool isHide = false)
    {
        if (treasureImg != null)
        {
            if (!DataWrapperHelper.HasEquipTreasure(treasureList))
            {
                treasureImg.material = PathUtil.GetGrayMaterial(); // 设置为UI灰度
                treasureBtn.enabled = false;
            }
            else
            {
                treasureImg.material = null; // 将材质设置回默认值
                treasureBtn.enabled = true;
            }
            treasureImg.gameObject.SetActive(!isHide);
        }
    }

    /// <summary>
    /// Starts the turn clock with the given timeout and clears the cards left from the previous
    /// round.
    /// </summary>
    public void SetGameInit(int timeout)
    {
        B2TableUtil.StartClock(m_clockGo, m_TimerHelper, timeout, false);
        ClearPlayCards();
    }
    
    /// <summary>
    /// Stops and hides the clock, then lets B2TableUtil show the pass in the play area.
    /// </summary>
    public void Pass()
    {
        EndClock();
        m_clockGo.SetActive(false);
        B2TableUtil.DoPass(m_playCardsList);
    }

    public void EndClock()
    {
        B2TableUtil.EndClock(m_clockGo, m_TimerHelper);
    }

    /// <summary>
    /// An interval of 0 sets the count at once; otherwise it counts up from 0, so 13 cards at 0.1
    /// gives one step per 0.1 s and reaches 13 after about 1.3 s.
    /// </summary>
    public void DealCards(int num, float interval)
    {
        StopDealCardsSeq();
        if (interval == 0)
        {
            SetCardNum(num);
        }
        else
        {
            m_curCardsNum = 0;
            DealingCards(num, interval);
        }       
    }

    /// <summary>
    /// Each step is a new one-interval sequence that schedules the next step from its OnComplete,
    /// and the field always holds the pending step so StopDealCardsSeq can end the chain.
    /// </summary>
    void DealingCards(int num, float interval)
    {
        m_dealCardSeq = DOTween.Sequence();
        m_dealCardSeq.AppendInterval(interval);
        m_dealCardSeq.OnComplete(() =>
        {
            m_curCardsNum++;
            SetCardNum(m_curCardsNum);
            if (m_curCardsNum < num)
            {
                DealingCards(num, interval);
            }
            else
            {
                m_dealCardSeq = null;
            }
        });
    }

    /// <summary>
    /// Stops the deal first so a pending step cannot overwrite the count, then shows the warning
    /// when exactly one card is left.
    /// </summary>
    public void DoPlayCards(Player player, CardListVo cards, int leftCardsCount)
    {
        StopDealCardsSeq();
        EndClock();
        SetCardNum(leftCardsCount);
        SetLastOneWarningActive(leftCardsCount == 1);
        ShowCards(cards, player);
    }

    void ShowCards(CardListVo cards, Player player)
    {
        m_displayCardView.ShowCards(player, cards);
    }

    /// <summary>
    /// Works only on a change of state, so the warning notification is sent once each time the
    /// warning turns on.
    /// </summary>
    void SetLastOneWarningActive(bool bActive)
    {
        if (m_lastOneWarning != null && m_lastOneWarning.gameObject.activeSelf != bActive)
        {
            if (bActive)
            {
                AppFacade.Instance.SendNotification("VIEW_LAST_ONE_WARNING", true);
            }
            m_lastOneWarning.gameObject.SetActive(bActive);            
        }
    }

    /// <summary>
    /// Runs the win effect on the played-card container after the delay, for the given duration.
    /// </summary>
    public void ShowWinEffect(enTableSite site, float delay, float durtion)
    {
        B2TableUtil.ShowWin(m_playCardsList, delay, durtion);
    }

    public void SetSite(enTableSite site)
    {
        m_site = site;
    }

    public void HideMatchingState()
    {
        SetTransformActive(m_matchingState, false);
    }

    void SetPlayingTransformActive(bool active)
    {
        SetTransformActive(m_playingTransform, active);
    }

    public void SetPlayingState()
    {
        SetPlayingTransformActive(true);
        HideMatchingState();
    }

    /// <summary>
    /// Result and unknown states leave the view unchanged; clockTime is used only by ContinueClock
    /// and player only by Ready.
    /// </summary>
    public void SetUserState(enPlayerGameState state, int clockTime = 0, TablePlayerInfo player = null)
    {
        switch (state)
        {
            case enPlayerGameState.Nothing:
                HideAllState();
                break;
            case enPlayerGameState.Empty:
                SetMatchingState_Empty();
                break;
            case enPlayerGameState.Leave:
                SetMatchingState_Leave();
                break;
            case enPlayerGameState.Playing:
                SetPlayingState();
                break;
            case enPlayerGameState.Ready:
                SetMatchingState_Ready(player);
                break;
            case enPlayerGameState.Result:
                break;
            case enPlayerGameState.ContinueClock:
                SetMatchingState_Clock(clockTime);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hides every status node, the playing node and the card background and zeroes the cards, but
    /// leaves the profile as it is.
    /// </summary>
    void HideAllState()
    {
        SetPlayingTransformActive(false);
        SetTransformActive(m_matchingState, false);
        SetTransformActive(m_matchingState_Ready, false);
        SetTransformActive(m_matchingState_Clock, false);
        SetTransformActive(m_matchingState_Leave, false);
        SetTransformActive(m_matchingState_Empty, false);
        SetTransformActive(m_pokerBg, false);

        ZeroCard();
    }

    /// <summary>
    /// Blanks the profile through SetUserInfo(null) as well as showing the waiting marker.
    /// </summary>
    void SetMatchingState_Empty()
    {
        SetPlayingTransformActive(false);

        SetTransformActive(m_matchingState, true);
        SetTransformActive(m_matchingState_Ready, false);
        SetTransformActive(m_matchingState_Clock, false);
        SetTransformActive(m_matchingState_Leave, false);
        SetTransformActive(m_matchingState_Empty, true);

        SetUserInfo(null);
        ZeroCard();
    }

    void SetMatchingState_Ready(TablePlayerInfo player)
    {
        SetPlayingTransformActive(false);

        SetTransformActive(m_matchingState, true);
        // The ready mark shows only for a non-null player whose ready flag is set.
        if (player != null && player.ready)
        {
            SetTransformActive(m_matchingState_Ready, true);
        }
        else
        {
            SetTransformActive(m_matchingState_Ready, false);
        }
        SetTransformActive(m_matchingState_Clock, false);
        SetTransformActive(m_matchingState_Leave, false);
        SetTransformActive(m_matchingState_Empty, false);
    }

    /// <summary>
    /// Only Normal tables show the continue countdown, and only when timeOut is positive; other
    /// table types hide it.
    /// </summary>
    void SetMatchingState_Clock(int timeOut)
    {
        SetPlayingTransformActive(false);

        SetCardNum(0);
        if (m_matchingState_Clock != null)
        {
            if (MgrHelper.Table.GetTableType() == TableType.Normal)
            {
                m_matchingState_Clock.gameObject.SetActive(timeOut > 0);
                if (timeOut > 0)
                {
                    TextMeshProUGUI clockTimeText = GoHelper.Get<TextMeshProUGUI>(m_matchingState_Clock, "txt_num");
                    // Reuses the TimerHelper on the text when there is one, or adds one, so the
                    // countdown restarts on the same component.
                    TimerHelper clockTimeHelper = clockTimeText.GetComponent<TimerHelper>();
                    if (clockTimeHelper == null)
                    {
                        clockTimeHelper = clockTimeText.gameObject.AddComponent<TimerHelper>();
                    }

                    clockTimeHelper.SetFormatType(enTimerFormatType.Second_TextMeshPro);
                    clockTimeHelper.SetBegin(timeOut, true);
                }
            }
            else
            {
                m_matchingState_Clock.gameObject.SetActive(false);
            }
        }
        SetTransformActive(m_matchingState, true);
        SetTransformActive(m_matchingState_Ready, false);
        SetTransformActive(m_matchingState_Leave, false);
        SetTransformActive(m_matchingState_Empty, false);
    }

    void SetMatchingState_Leave()
    {
        SetPlayingTransformActive(false);

        SetTransformActive(m_matchingState, true);
        SetTransformActive(m_matchingState_Ready, false);
        SetTransformActive(m_matchingState_Clock, false);
        SetTransformActive(m_matchingState_Leave, true);
    }

    /// <summary>
    /// Unity's bool conversion treats null and destroyed objects alike, so missing nodes are
    /// skipped.
    /// </summary>
    void SetTransformActive(Transform transform, bool isActive)
    {
        if (transform)
        {
            transform.gameObject.SetActive(isActive);
        }
    }

    static UnityAction ady;

}
