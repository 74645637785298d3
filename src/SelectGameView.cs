/*
 * Screen with a zone page and a room page in a paged scroll view, each linked to a toggle. Awake
 * sends COMMAND_SKILL with the view, adds a safe-area adapter, attaches SelectZoneView and
 * RoomView to their page items and wires the toggles. Turning a toggle on moves to its page, and a
 * page change turns the matching toggle on. Active re-enables both pages, clears the room count
 * and requests zone init. OnDestroy sends command_close_select_zone.
 */
using UnityEngine;
using UnityEngine.UI;
using Hall;

public class SelectGameView : UIView
{
    private Toggle m_togZone;
    private Toggle m_togRoom;
    private ScrollRect m_scrollRect;
    private PageView m_pageView;
    private SelectZoneView m_zoneView;
    private RoomView m_roomView;

    private bool m_IsRunAction;

    public SelectGameView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_SelectGame";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    public override void Awake(GameObject go)
    {
        // Sent before base.Awake, with the view as the body.
        AppFacade.Instance.SendNotification(NotiConst.COMMAND_SKILL,this);
        base.Awake(go);
        go.AddComponent<ScreenSafeAreaAdapter>();
        BindWidgets();
    }

    private void BindWidgets()
    {
        m_scrollRect = GoHelper.Get<ScrollRect>(transform, "sv_select");
        m_pageView = m_scrollRect.gameObject.GetComponent<PageView>();

        m_togZone = GoHelper.Get<Toggle>(transform, "tog_place");
        m_togRoom = GoHelper.Get<Toggle>(transform, "tog_room");

        m_togZone.onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
            {
                // Selecting the zone tab also asks for the zone data again.
                AppFacade.Instance.SendNotification("view_select_zone_init");
                m_pageView.MoveToPage(0);
                MgrHelper.Sound.PlayOnClick();
            }
        });

        m_togRoom.onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
            {
                m_pageView.MoveToPage(1);
                MgrHelper.Sound.PlayOnClick();
            }
        });

        Transform itemZone = GoHelper.Get<Transform>(transform, "item_place");
        Transform itemRoom = GoHelper.Get<Transform>(transform, "item_room");
        m_zoneView = itemZone.gameObject.AddComponent<SelectZoneView>();
        m_roomView = itemRoom.gameObject.AddComponent<RoomView>();

        // Setting isOn from a page change fires the toggle listener only when the value actually
        // changes; that listener then moves to the same page again and plays a click.
        m_pageView.OnPageChanged = (count, curIndex) =>
        {
            if (curIndex == 0)
            {
                m_togZone.isOn = true;
            }
            else if (curIndex == 1)
            {
                m_togRoom.isOn = true;
            }

            m_IsRunAction = true;
        };
    }

    public override void Active()
    {
        base.Active();

        m_zoneView.gameObject.SetActive(true);
        m_roomView.gameObject.SetActive(true);
        // The room count is cleared on each activation, before the zone init request.
        m_roomView.ClearNum();
        AppFacade.Instance.SendNotification("view_select_zone_init");

    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        // Both pages are disabled before the base hide and re-enabled in Active.
        m_zoneView.gameObject.SetActive(false);
        m_roomView.gameObject.SetActive(false);
        base.Hide();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        AppFacade.Instance.SendNotification("command_close_select_zone",this);
    }
}
