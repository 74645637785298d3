/*
 * Shows a scrolling log of played hands at a card table, one row per play, built from two hidden
 * row templates: one for the local seat and one for other seats. Awake sends COMMAND_FUNC_HISTORY
 * with the view as body and moves both templates out of the content. InitLog rebuilds every row
 * from a list, and OnPlayCards appends a single row. After each change RRefresh snaps the scroll
 * to the bottom after a short delay, so the newest row shows once layout has run. OnDestroy sends
 * the close command.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Game;

public class FunctionHistoryView : UIView
{

    #region FIELD
    /// <summary>
    /// Only stored and returned through CardsStatistics; nothing in this class reads it.
    /// </summary>
    private CardsStatisticsMgr m_cardsStatisticMgr;
    private ScrollRect m_scrollRect;
    private Transform m_content;
    private Transform m_itemOther;
    private Transform m_itemMe;
    #endregion

    public FunctionHistoryView() :base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        this.UIPath = PathUtil.GetGameUIPath("UIFunctionHistory");
        // Registering here, in the constructor, means the commands exist before Awake sends
        // COMMAND_FUNC_HISTORY.
        AppFacade.Instance.RegisterCommand(NotiConst.COMMAND_FUNC_HISTORY, typeof(FuncHistoryCommand));
		AppFacade.Instance.RegisterCommand (NotiConst.COMMAND_FUNC_CLOSE_HISTORY, typeof(FuncHistoryCloseCommand));
    }


    #region METHOD
    /* Called when view load completed.*/
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        go.AddComponent<ScreenSafeAreaAdapter>();
        AppFacade.Instance.SendNotification(NotiConst.COMMAND_FUNC_HISTORY, this);
            
        m_scrollRect = GoHelper.Get< ScrollRect >(this.transform, "left");
        m_content = GoHelper.Get< Transform >(this.transform, "content");
        m_itemMe = GoHelper.Get<Transform>(m_content, "item_log_me");
        m_itemMe.gameObject.SetActive(false);
        // Moving the templates under ViewTemplateRoot keeps them out of m_content, so Count and
        // Clear only see real rows and the templates survive ClearChild.
        m_itemMe.SetParent(varBridge.ViewTemplateRoot);
        m_itemOther = GoHelper.Get<Transform>(m_content, "item_log_other");
        m_itemOther.gameObject.SetActive(false);
        m_itemOther.SetParent(varBridge.ViewTemplateRoot);
    }

    public override void Active()
    {
        base.Active();
        this.RRefresh();
        AppFacade.Instance.SendNotification(NotiConst.VIEW_FUNC_HISTORY_INIT);
    }
    /// <summary>
    /// Builds an empty DOTween sequence with a 0.1 s interval and then sets
    /// verticalNormalizedPosition to 0, the bottom of a ScrollRect; the delay lets rows added this
    /// frame be laid out first. Each call starts its own sequence and none is cancelled.
    /// </summary>
    public void RRefresh()
    {
        DG.Tweening.Sequence mySequence = DOTween.Sequence();
        mySequence.PrependInterval(0.1f);
        mySequence.OnComplete(()=>
        {
            m_scrollRect.verticalNormalizedPosition = 0f;
        });
    }
    /* Called when the view state changed.*/
    public override void Refresh()
    {
        base.Refresh();

    }

    /* Called when hide complete.*/
    public override void Hide()
    {
        base.Hide();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        AppFacade.Instance.SendNotification(NotiConst.COMMAND_FUNC_CLOSE_HISTORY, this);

    }

    #endregion

    #region MAIN

    /// <summary>
    /// Because Awake moved the templates away, childCount equals the number of log rows.
    /// </summary>
    public int Count()
    {
        return m_content.childCount;
    }

    public void Clear()
    {
        GoHelper.ClearChild(m_content);
    }

    /// <summary>
    /// Clears first so a repeated init does not duplicate rows; a null list leaves the log empty.
    /// </summary>
    public void InitLog(List<PlayerCardsLog> logList)
    {
        Clear();
        if(logList == null)
        {
            return;
        }
        foreach(var item in logList)
        {
            this.AddLog(item, false);
        }
    }

    /// <summary>
    /// Appends one row for a live play and then schedules the scroll to the bottom.
    /// </summary>
    public void OnPlayCards(PlayerCardsLog log)
    {
        this.AddLog(log, true);
        RRefresh();
    }
    /// <summary>
    /// Clones the matching template, fills either a pass marker or one card image per card, and
    /// parents the row at the end of m_content so rows keep play order; a null log or player is
    /// logged and dropped.
    /// </summary>
    private void AddLog(PlayerCardsLog log, bool isNotice)
    {       
        if (log == null || log.Player == null)
        {
            Debug.Log("log format Error, bug ##34");
            return;
        }
        if (isNotice)
        {
            // A live play schedules a snap to the bottom only when the view is within 5% of it,
            // e.g. at 0.03 it snaps and at 0.4 this branch skips.
            if (m_scrollRect.verticalNormalizedPosition <= 0.05f)
            {
                DG.Tweening.Sequence mySequence = DOTween.Sequence();
                mySequence.PrependInterval(0.1f);
                mySequence.OnComplete(() =>
                {
                    m_scrollRect.verticalNormalizedPosition = 0f;
                });
            }
        }
        Transform tmp = null;
        // Rows for the local seat use m_itemMe and show no name; every other seat gets m_itemOther
        // with the player's name filled in.
        if(log.Player.Site == enTableSite.Me)
        {
            tmp = GameObject.Instantiate<Transform>(m_itemMe);
        }else{
            tmp = GameObject.Instantiate<Transform>(m_itemOther);
            var name = GoHelper.Get<Text>(tmp, "txt_playername");
            UIHelper.SetText(name, log.Player.UserInfo.name);


        }

        var logPass = tmp.Find("log_pass");
        var logCard = tmp.Find("log_card");
        // A null or empty card list shows the pass marker and hides the card strip.
        if(log.Cards == null || log.Cards.GetCards().Count == 0)
        {
            logPass.gameObject.SetActive(true);
            logCard.gameObject.SetActive(false);
        }
        else{
            logPass.gameObject.SetActive(false);
            logCard.gameObject.SetActive(true);
            // item_card is a per-row template: it is hidden, and each card is cloned beside it
            // under the same parent.
            var item = GoHelper.Get<Transform>(logCard, "item_card");
            item.gameObject.SetActive(false);
            // Cards are drawn in the order returned by B2TableUtil.Sort.
            var cards = B2TableUtil.Sort(log.Cards);
            foreach(var card in cards)
            {                
                var t = GameObject.Instantiate<Transform>(item);
                var img_shape = GoHelper.Get<Image>(t, "img_shape");
                img_shape.sprite = AtlasUtil.GetPokerCard(CardViewUtil.GetSmallColorImgName(card.Color));
                var img_num = GoHelper.Get<Image>(t, "img_num");
                img_num.sprite = AtlasUtil.GetPokerCard(CardViewUtil.GetImgNameByNum(card.Num));
                // The suit comes from the color sprite, and the rank sprite is tinted with that
                // suit's color.
                img_num.color = CardViewUtil.GetColorValueByColor(card.Color);
                t.SetParent(item.parent);
                t.gameObject.SetActive(true);
                // SetParent keeps world transform by default, so scale is reset to one after
                // reparenting.
                t.localScale = Vector3.one;

            }
        }
        tmp.SetParent(m_content);
        tmp.gameObject.SetActive(true);
        tmp.localScale = Vector3.one;

        // Runs after every added row, including each one added by InitLog.
        this.RRefresh();
    }

    public CardsStatisticsMgr CardsStatistics{
        get{ return m_cardsStatisticMgr;}
        set{m_cardsStatisticMgr = value;}
    }

    #endregion

}
