/*
 * Builds the zone selection screen. Awake registers the open and close commands, wraps the four
 * zone panels in ZoneItemView objects and wires the hand-record button. It then announces itself
 * so that SelectZoneViewCommand registers a SelectZoneMediator around it. The mediator calls
 * SetView for each zone, which passes the data to that panel's SetData and toggles its visibility.
 * ZoneItemView owns the click handlers. A valid panel sends the zone click notification after a
 * one-second delay, while the mask on an invalid panel offers a coin top-up or shows a tip.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using Hall;
/// <summary>
/// 选择场界界面 控制器
/// </summary>
public class SelectZoneView : MonoBehaviour
{
    private ZoneItemView m_panFree;
    private ZoneItemView m_panMaster;
    private ZoneItemView m_panPeak;
    private ZoneItemView m_panExtreme;

    public SelectZoneView()
    {
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        // Both commands are registered before command_select_zone is sent at the end of Awake.
        AppFacade.Instance.RegisterCommand("command_select_zone", typeof(SelectZoneViewCommand));
        AppFacade.Instance.RegisterCommand("command_close_select_zone", typeof(SelectZoneViewCloseCommand));


        m_panFree = new ZoneItemView();
        // Each panel needs transform and Zone set before Initwidget runs, because Initwidget looks
        // up children under that transform and its click handlers read Zone when tapped.
        m_panFree.transform = GoHelper.Get<Transform>(transform, "vs_free", false);
        m_panFree.Zone = enZoneId.enFree;
        m_panFree.Initwidget();

        m_panMaster = new ZoneItemView();
        m_panMaster.transform = GoHelper.Get<Transform>(transform, "vs_master", false);
        m_panMaster.Zone = enZoneId.enMaster;
        m_panMaster.Initwidget();

        m_panPeak = new ZoneItemView();
        m_panPeak.transform = GoHelper.Get<Transform>(transform, "vs_peak", false);
        m_panPeak.Zone = enZoneId.enPeak;
        m_panPeak.Initwidget();

        m_panExtreme = new ZoneItemView();
        m_panExtreme.transform = GoHelper.Get<Transform>(transform, "vs_extreme", false);
        m_panExtreme.Zone = enZoneId.enExtreme;
        m_panExtreme.Initwidget();

        m_btnRecord = GoHelper.Get<TButton>(transform, "btn_hand_record", false);
        // Tapping the record button requests the match_room history from RoomHistoryProxy.
        m_btnRecord.onClick.AddListener(() =>
        {
            RoomHistoryProxy classicTableProxy = AppFacade.Instance.RetrieveProxy(RoomHistoryProxy.NAME) as RoomHistoryProxy;
            classicTableProxy.RoomHistoryReq("match_room");
        });

        // This is sent last, after every panel exists, because the mediator it registers drives
        // SetView on those panels.
        AppFacade.Instance.SendNotification("command_select_zone", this);
    }

    private TButton m_btnRecord;

    public void SetView(enZoneId zone, bool isHide, bool valid, bool recommend, int coinMax, int coinMin, int bet)
    {
        ZoneItemView selectItem = null;
        switch (zone)
        {
            case enZoneId.enFree:
                selectItem = m_panFree;
                break;
            case enZoneId.enMaster:
                selectItem = m_panMaster;
                break;
            case enZoneId.enPeak:
                selectItem = m_panPeak;
                break;
            case enZoneId.enExtreme:
                selectItem = m_panExtreme;
                break;
            default:
                break;
        }

        // Zones other than the four known ids are logged and ignored.
        if (selectItem == null)
        {
            Debug.LogFormat("SelectZoneView error, invalid zone = {0}", zone);
            return;
        }

        selectItem.SetData(valid, recommend, coinMax, coinMin, bet);
        // Visibility is set after the data, so a hidden panel still holds current values.
        selectItem.transform.gameObject.SetActive(!isHide);
    }
}

public class ZoneItemView
{
    public Transform transform;

    public enZoneId Zone;

    Animator m_ani;

    Transform m_mask;
    Transform m_recommendTips;
    /// <summary>
    /// 注册点击事件按钮 点击后复用 mask 图
    /// </summary>
    Button m_btnEnter;
    Transform m_eff;
    /// <summary>
    /// 费用
    /// </summary>
    TMPro.TextMeshProUGUI m_txtPrice;
    /// <summary>
    /// 下面的进场筹码限制
    /// </summary>
    Text m_txtCoinLimit;

    /// <summary>
    /// 还能进的筹码数量 - userInfo.coin
    /// </summary>
    int m_leastCoin = 0;

    public void Initwidget()
    {
        // The mask takes the taps when a zone is invalid, because SetData makes the enter button
        // non-interactable in that case.
        m_mask = GoHelper.Get<Transform>(transform, "img_mask", false);
        m_eff = transform.Find("par_choose");
        Button btn_mask = m_mask.GetComponent<Button>();
        if (btn_mask != null)
        {

            btn_mask.onClick.AddListener(() =>
            {
                MgrHelper.Sound.PlayOnClick();
                // A positive m_leastCoin means the coin is under the minimum, so a top-up dialog
                // opens; its callback resends the zone click and requests fresh user info.
                // Otherwise the zone is closed for another reason, such as coin above the maximum,
                // and a red tip is shown.
                if (m_leastCoin > 0)
                {
                    Action actionAddCash = () =>
                    {
                        AppFacade.Instance.SendNotification(NotiConst.VIEW_SELECT_ZONE_CLICK_ZONE, this.Zone);
                        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
                        userProxy.SendMeImportantInfo(null);
                    };
                    UIMgr.Instance.Show<CoinLessView>(new CoinFill(m_leastCoin, actionAddCash), false);
                }
                else
                {
                    TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_game_zone_invalid"), 0f);
                }
            });


        }

        m_recommendTips = GoHelper.Find<Transform>(transform, "img_recom");

        m_txtPrice = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_state", false);
        m_txtCoinLimit = GoHelper.Get<Text>(transform, "coin_entrance", false);

        // The panel root itself carries the enter Button and its Animator.
        m_btnEnter = transform.GetComponent<Button>();
        m_ani = m_btnEnter.GetComponent<Animator>();
    }

    public void SetData(bool valid, bool recommend, int coinMax, int coinMin, int bet)
    {
        if (m_eff != null)
        {
            m_eff.gameObject.SetActive(false);
        }

        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

        // Reset on each call, so a user who has reached the minimum no longer gets the top-up
        // dialog. Example: coin 500 with coinMin 2000 stores 2000, the minimum rather than the gap
        // of 1500.
        m_leastCoin = 0;
        if (userProxy.UserInfo.coin < coinMin)
        {
            m_leastCoin = coinMin;
        }

        m_mask.gameObject.SetActive(!valid);

        m_recommendTips.gameObject.SetActive(recommend);

        UIHelper.SetText(m_txtPrice, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_select_zone_cost_per"), StringHelper.GetCoinString(bet)));

        if (m_txtCoinLimit)
        {
            // A coinMax of 0 or below shows the text with only the minimum. Otherwise the text
            // shows both bounds.
            if (coinMax <= 0)
            {
                var coinMinLang = StringHelper.GetCoinString(coinMin);
                UIHelper.SetText(m_txtCoinLimit, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_select_zone_entrance_coin_limit2"), coinMinLang));

            }
            else
            {
                var coinMinLang = StringHelper.GetCoinString(coinMin);
                var coinMaxLang = StringHelper.GetCoinString(coinMax);
                UIHelper.SetText(m_txtCoinLimit, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_select_zone_entrance_coin_limit"), coinMinLang, coinMaxLang));
            }
            m_txtCoinLimit.color = ColorHelper.GetColor(valid ? enColor.Dark_Green : enColor.Deep_Red);
        }


        // Old listeners are removed first, so repeated SetData calls never stack click handlers.
        m_btnEnter.onClick.RemoveAllListeners();

        m_btnEnter.interactable = valid;
        if (valid)
        {
            m_btnEnter.onClick.AddListener(() =>
            {
                var trans = GoHelper.Find<Transform>(m_btnEnter.transform, "par_choose");
                Sequence seq = DOTween.Sequence();
                // The zone click notification is sent one second after the tap, while the click
                // sound plays at once.
                seq.AppendInterval(1).OnComplete(() =>
                {
                    AppFacade.Instance.SendNotification(NotiConst.VIEW_SELECT_ZONE_CLICK_ZONE, this.Zone);
                });
                MgrHelper.Sound.PlayOnClick();

            });
        }
    }
}


///<summary>
/// 选择场界 - 命令
/// 注册mediator
///</summary>
public class SelectZoneViewCommand : PureMVC.Patterns.SimpleCommand, PureMVC.Interfaces.ICommand
{
    public override void Execute(PureMVC.Interfaces.INotification notification)
    {
        // The notification body is the SelectZoneView itself, sent from its Awake.
        SelectZoneView mediator = notification.Body as SelectZoneView;
        AppFacade.Instance.RegisterMediator(new SelectZoneMediator(mediator));
    }
}

///<summary>
/// 选择场界 - 命令
/// 移除mediator
///</summary>
public class SelectZoneViewCloseCommand : PureMVC.Patterns.SimpleCommand, PureMVC.Interfaces.ICommand
{
    public override void Execute(PureMVC.Interfaces.INotification notification)
    {
        // Removes the mediator by its fixed NAME, which must match the name used at registration.
        AppFacade.Instance.RemoveMediator(SelectZoneMediator.NAME);
    }
}
