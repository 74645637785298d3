/*
 * Popup listing yesterday's donation ranking, with a separate row for the current player.
 * Constructing it registers the command that Awake fires to attach DonateCoinRankMediator. Active
 * asks that mediator for data, which reaches SetRankRole. The scroll list builds rows lazily
 * through a callback that binds each DonateRoleRankVo to a DonateCoinRankItemView.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Hall;

public class DonateCoinRankView : UIView
{
    private Transform m_myItem;
    private Transform m_noMyItem;
    private Transform m_rankContent;
    private ScrollDynamicContent m_itemContent;
    private Transform m_waiting;


    public DonateCoinRankView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_DonateRank";
        UIPath = PathUtil.GetUIPath(UIName);
        AppFacade.Instance.RegisterCommand(NotiConst.COMMAND_DONATE_COIN_RANK, typeof(DonateCoinRankViewCommand));
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);

        SendNotification(NotiConst.COMMAND_DONATE_COIN_RANK, this);

        m_rankContent = GoHelper.Get<Transform>(transform, "sv_play");
        m_itemContent = GoHelper.Get<ScrollDynamicContent>(transform, "content_play");
        m_myItem = GoHelper.Get<Transform>(transform, "rank_me");
        m_noMyItem = GoHelper.Get<Transform>(transform, "rank_me_not");
        m_waiting = GoHelper.Get<Transform>(transform, "waiting");
    }

    public override void Active()
    {
        base.Active();

        // The mediator ignores this notification while View.isActive() is false.
        SendNotification(NotiConst.DONATE_COIN_RANK_VIEW_GET_DATA);

        PopupHelper.Popup(this, transform.Find("pan_content"));
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {

        PopupHelper.Fade(this, transform.Find("pan_content"), delegate
        {
            base.Hide();
        });
    }

    public void SetRankRole(List<DonateRoleRankVo> roleList, long myCoin)
    {
        // A null list means the data hasn't arrived, so the waiting indicator is shown and the
        // lists are left unchanged.
        if(roleList == null)
        {
            m_waiting.gameObject.SetActive(true);
            return;
        }

        m_waiting.gameObject.SetActive(false);

        SetMyItem(roleList, myCoin);

        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var cfg = servCfgProxy.Cfg.Donation;

        // The scroll content calls this for each row index. Out-of-range indices are ignored, and
        // rows missing the component get one added.
        m_itemContent.initItemView = (nIndex, item) => {
            if (nIndex < 0 || nIndex >= roleList.Count)
            {
                return;
            }
            var roleInfo = roleList[nIndex];
            var rankItem = item.GetComponent<DonateCoinRankItemView>();
            if (rankItem == null)
            {
                rankItem = item.gameObject.AddComponent<DonateCoinRankItemView>();
            }

            rankItem.UserInfo = roleInfo.profile;
            rankItem.UserName = roleInfo.profile.name;
            rankItem.UserID = roleInfo.profile.uid;
            rankItem.AvatarID = roleInfo.profile.role;
            rankItem.Value = string.Format("{0}", roleInfo.coin);
            rankItem.Rank = roleInfo.rank;
            rankItem.Country = roleInfo.profile.country;
            rankItem.Level = roleInfo.profile.level;
            // The reward comes from the server donation config by rank, not from the rank entry
            // itself.
            rankItem.Reward = cfg.GetReward(roleInfo.rank);
            rankItem.InitView();
        };
        m_itemContent.Init(roleList.Count, false);

        // After 0.1 s the list scrolls to the top (normalized position 1) and is initialized again
        // with the same count.
        DG.Tweening.Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.1f);
        seq.OnComplete(() => {
            var scrollRect = m_rankContent.GetComponent<ScrollRect>();
            scrollRect.verticalNormalizedPosition = 1.0f;

            m_itemContent.Init(roleList.Count, false);

        });
    }

    /// <summary>
    /// Draws the player's own row. A linear scan looks for the player's uid in roleList; if it is
    /// absent, rank stays 0 and reward stays null.
    /// </summary>
    private void SetMyItem(List<DonateRoleRankVo> roleList, long myCoin)
    {
        int rank = 0;
        List<RewardCfgVo> reward = null;

        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        int uid = userProxy.UserInfo.uid;
        foreach (var role in roleList)
        {
            if(uid == role.uid)
            {
                rank = role.rank;

                ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
                var cfg = servCfgProxy.Cfg.Donation;
                reward = cfg.GetReward(rank);
                break;
            }
        }

        Transform goShow = m_myItem;

        // A null reward means the player is not listed or the config has no reward for their rank;
        // either way the m_noMyItem panel is shown instead.
        if (reward == null)
        {
            goShow = m_noMyItem;
            m_myItem.gameObject.SetActive(false);
            m_noMyItem.gameObject.SetActive(true);
        }
        else
        {
            m_myItem.gameObject.SetActive(true);
            m_noMyItem.gameObject.SetActive(false);
        }

        DonateCoinRankItemView rankItem = null;
        rankItem = goShow.GetComponent<DonateCoinRankItemView>();
        if (rankItem == null)
        {
            rankItem = goShow.gameObject.AddComponent<DonateCoinRankItemView>();
        }

        // UserInfo is left unset here; the row's click handler routes the player's own uid away
        // from it.
        rankItem.UserName = userProxy.UserInfo.name;
        rankItem.UserID = uid;
        rankItem.AvatarID = userProxy.UserInfo.role;
        rankItem.Value = string.Format("{0}", myCoin);
        rankItem.Rank = rank;
        rankItem.Country = userProxy.UserInfo.country;
        rankItem.Level = userProxy.UserInfo.level;
        rankItem.Reward = reward;
        rankItem.InitView();
    }
}
