/*
 * Shows the cup reward table and the player's own rank. Awake binds the widgets and fills the
 * scroll list once from the server reward config, while Active only refreshes the own-rank line
 * each time the view is shown. Each row object gets the shared, hidden reward template when it is
 * first bound, and takes its entry from the config by row index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 杯赛奖励排行榜界面
/// </summary>
public class CupRewardRankView : UIView
{
    private Transform m_content;
    private ScrollDynamicContent m_dynamicContent;
    private Transform m_rewardTemplate;
    private Text m_txtRank; 
    public CupRewardRankView()
        : base(UIType.Normal, UIMode.HideOther, UICollider.None)
    {
        UIName = "UI_CupReward";
        UIPath = PathUtil.GetUIPath(UIName);
    }
    //显示奖励排名
    void ShowRewardRank()
    {
        var servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        CupRaceServCfg servCupCfg = servCfgProxy.Cfg.cupRace;
        var cproxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
        // Only the dictionary's count is used here; each row's contents come from GetCupRank by
        // index.
        Dictionary<string, CupRaceRankVo> rankList = servCupCfg.reward;

        m_dynamicContent.initItemView = delegate (int nIndex, Transform item)
        {
            if (nIndex < 0 || nIndex > rankList.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }
            var itemView = item.GetComponent<CupItemRewardRankView>();
            if (itemView == null)
            {
                itemView = item.gameObject.AddComponent<CupItemRewardRankView>();
                itemView.m_rewardTemplate = m_rewardTemplate;
                itemView.BindWidgets();
            }
            var rankItem = servCupCfg.GetCupRank(nIndex);
            itemView.Info = rankItem;
            itemView.InitView();
        };
        m_dynamicContent.Init(rankList.Count);
    }
    //显示自己的排名
    void ShowMyRank()
    {
        var cproxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
        LanguageVo txt = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_my_server_rank"), cproxy.m_raceMyInfo.rank);
        // In the final race, a dash replaces the server rank.
        if (cproxy.m_cupRaceStage == enCupRaceStage.FinalRace)
        {
            txt = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_my_server_rank"), "-");
        }
        UIHelper.SetText(m_txtRank, txt);
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        BindWidgets();
        ShowRewardRank();
    }

    public override void Active()
    {
        base.Active();
        ShowMyRank();
    }
    private void BindWidgets()
    {
        m_content = GoHelper.Get<Transform>(transform, "content_rank");
        m_dynamicContent = m_content.GetComponent<ScrollDynamicContent>();
        m_rewardTemplate = GoHelper.Get<Transform>(transform, "item_reward");
        // The template is moved out of the view's layout and hidden, so it never shows as a row
        // itself.
        m_rewardTemplate.SetParent(varBridge.ViewTemplateRoot);
        m_rewardTemplate.gameObject.SetActive(false);
        m_txtRank = GoHelper.Get<Text>(transform, "txt_rank_me");
    }




    public override void Hide()
    {
        base.Hide();
    }
}
