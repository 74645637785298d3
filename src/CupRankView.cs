/*
 * Shows a cup leaderboard in one of three modes, taken from the view's open data. Active reads the
 * mode and requests the matching ranking from the cup proxy, and the scroll list only appears once
 * that request's callback runs ShowRank. ShowRank binds each scroll row to a rank entry through a
 * row-init delegate, and it runs again whenever the "raceRaceChange_s" topic fires. For the two
 * top-ten modes, a looping tween serves as a per-frame tick that asks for top-ten data again every
 * refreshTimeGap seconds. Hide stops that tick, destroys the view and drops the topic subscription
 * taken in Awake.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
/// <summary>
/// 杯赛排行榜界面
/// </summary>
public class CupRankView : UIView
{
    private Text m_txtTitle;
    private Button helpBtn;
    private ScrollDynamicContent m_dynamicContent;
    private enCupRankType m_type;
    private CupBetPanel betPanel;  
    private Sequence m_seq;
    private float lastRefreshTime;                  //上次刷新排行榜的时间
    /// <summary>
    /// Measured in seconds and compared against Time.time in UpdateData.
    /// </summary>
    private float refreshTimeGap = 10;               //刷新排行榜界面的间隔

    public CupRankView() : base(UIType.Normal, UIMode.HideOther, UICollider.None)
    {
        UIName = "UI_CupTop100";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    /// <summary>
    /// The panel is created and cached on the first call, so parentTrans only matters then; every
    /// later call returns the cached panel whatever is passed.
    /// </summary>
    private CupBetPanel GetBetPanel(Transform parentTrans)
    {
        if (betPanel == null)
        {
            string path = PathUtil.GetUIPath("Cup/UI_CupBetPanel");
            GameObject go = PathUtil.GetAb2Obj<GameObject>(path, true);
            go.transform.SetParent(varBridge.ViewLocalLayerRoot);
            betPanel = go.AddComponent<CupBetPanel>();
            betPanel.Init(parentTrans);
        }
        return betPanel;
    }

    public void OpenBetPanel(CupRaceRankInfo info, Action<int> callback)
    {
        var panel = GetBetPanel(varBridge.ViewLocalLayerRoot);
        panel.Open(info, callback);
    }

    //显示排名
    public void ShowRank()
    {
        //获取数据
        var cproxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
        enCupRaceStage stage = cproxy.m_cupRaceStage;
        List<CupRaceRankInfo> rankList = cproxy.m_rankList;
        // Both top-ten modes list the proxy's top-ten data, while Top100 keeps the full rank list.
        if (m_type == enCupRankType.Top10_buy_one || m_type == enCupRankType.Top10)
        {
            rankList = cproxy.m_topTenInfo.list;
        }

        // The delegate captures the rankList chosen in this call, so rows always read from that
        // list; an index outside it is logged and the row is left untouched.
        m_dynamicContent.initItemView = delegate (int nIndex, Transform item)
        {
            if (nIndex < 0 || nIndex >= rankList.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }
            // Row objects are reused by the scroll content, so the item view is added once and
            // then initialised again for each new index.
            var itemView = item.GetComponent<CupRankItemView>();
            if (itemView == null)
            {
                itemView = item.gameObject.AddComponent<CupRankItemView>();
            }

            itemView.Init(this, m_type, rankList[nIndex]);
        };
        m_dynamicContent.Init(rankList.Count);
    }

    #region 按钮监听

    //点击帮助
    private void OnClickHelp()
    {
        SingletonMonoBehaviour<UIMgr>.Instance.Show<CupOddsHelpView>();
    }
    #endregion

    public void ActiveUpdate()
    {
        // The null check stops repeated Active calls from stacking extra sequences, and Hide nulls
        // the field so the next activation starts a fresh one.
        if (null == m_seq)
        {
            lastRefreshTime = Time.time;
            m_seq = DOTween.Sequence();
            // The endless loop's OnUpdate serves as a per-frame hook; the sequence itself animates
            // nothing.
            m_seq.SetLoops(-1).OnUpdate(() => UpdateData());
        }
    }
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        //订阅通知
        TJTopicMgr.Instance.Subscribe("raceRaceChange_s", CupDataUpdate);
        BindWidgets();
    }

    void CupDataUpdate(object args)
    {
        ShowRank();
    }

    public override void Active()
    {
        base.Active();
        // Data is cast straight to enCupRankType, so the view must be opened with one of those
        // values.
        m_type = (enCupRankType)base.Data;
        CupProxy cproxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;

        // The list stays hidden until the request callback below has drawn the new data.
        m_dynamicContent.gameObject.SetActive(false);
        //获取种子选拔赛真正的排名上限（因为前端不会轻易修改策划表）
        var serCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var cupCfg = serCfgProxy.Cfg.cupRace;
        var servCfg = cupCfg.GetCupRace(cproxy.m_typeId);
        if (m_type == enCupRankType.Top100)
        {
            cproxy.RaceRankReq(() =>
            {
                m_dynamicContent.gameObject.SetActive(true);
                ShowRank();
            });
        }
        else
        {
            cproxy.RaceTopTenTeq(() =>
            {
                m_dynamicContent.gameObject.SetActive(true);
                ShowRank();
            });
            // Only the top-ten modes start the periodic refresh; Top100 loads once per activation.
            ActiveUpdate();
        }

        switch (m_type)
        {
            case enCupRankType.Top10:
                helpBtn.gameObject.SetActive(false);
                // The seed race's riseInRank value from server config fills the number in the
                // title, so a value of 10 gives a top-10 title; Top100 uses the fixed 100 instead.
                UIHelper.SetText(m_txtTitle, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_top_num"), servCfg.seedRace.riseInRank));
                break;
            case enCupRankType.Top100:
                helpBtn.gameObject.SetActive(false);
                UIHelper.SetText(m_txtTitle, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_top_num"), 100));
                break;
            case enCupRankType.Top10_buy_one:
                // The help button appears only in the buy-one mode.
                helpBtn.gameObject.SetActive(true);
                UIHelper.SetText(m_txtTitle, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_cup_buy_top1"), servCfg.seedRace.riseInRank));
                break;
        }
    }

    private void BindWidgets()
    {
        m_txtTitle = GoHelper.Get<Text>(transform, "txt_title");
        helpBtn = GoHelper.Get<Button>(transform, "btn_help");
        helpBtn.onClick.AddListener(OnClickHelp);
        m_dynamicContent = m_dynamicContent = GoHelper.Get<ScrollDynamicContent>(transform, "content_top");
        m_dynamicContent.gameObject.SetActive(false);
    }
    //定期更新界面
    public void UpdateData()
    {
        // With the 10-second gap: if the last refresh was at 3.0 s, a frame at 12.9 s does
        // nothing, and the frame at 13.0 s sends the request and moves the mark to 13.0.
        if (Time.time - lastRefreshTime >= refreshTimeGap)
        {
            lastRefreshTime = Time.time;
            var cproxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
           // No callback is passed, so this method does not redraw anything; the list only changes
           // when ShowRank runs again, for example through CupDataUpdate.
           cproxy.RaceTopTenTeq(null);
        }
    }

    public override void Hide()
    {
        base.Hide();

        // Killing the sequence ends the refresh tick, which would otherwise keep sending requests
        // after the view is hidden.
        if (null != m_seq)
        {
            m_seq.Kill();
            m_seq = null;
        }

        // The view is destroyed on every hide, and the unsubscribe that follows matches the
        // subscription made in Awake.
        SingletonMonoBehaviour<UIMgr>.Instance.DestroyUI(this);
        //取消订阅通知
        TJTopicMgr.Instance.Unsubscribe("raceRaceChange_s",CupDataUpdate);
    }
}
