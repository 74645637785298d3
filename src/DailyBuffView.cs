/*
 * Popup that presents the current daily buff as a character model, a title and a description, with
 * animated entry and exit. The constructor registers DailyBuffCommand, and Awake fires it with the
 * view itself, so the mediator exists before Active sends the buff data. The mediator then calls
 * back SetIcon, SetBuffName and SetDesc. The UIAnimatorUtil on-callback switches to the normal
 * animation. Tapping the mask plays the off animation, and the off-callback hides the view, which
 * asks the hall to check its view queue.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyBuffView : UIView
{
    public const string Animation_On = "Anim_UIbuff_on";
    public const string Animation_Off = "Anim_UIbuff_off";
    public const string Animation_Normal = "Anim_UIbuff_normal";


    private Animator anim; 

    Transform m_panRole;
    TextMeshProUGUI m_buffName;
    TextMeshProUGUI m_desc;

    public DailyBuffView()
        : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_Buff";
        UIPath = PathUtil.GetUIPath(UIName);
        AppFacade.Instance.RegisterCommand("command_daily_buff", typeof(DailyBuffCommand));
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        base.Awake(go);
        // The mediator has to be registered here, before Active sends "view_daily_buff_set_data",
        // or that data has no listener.
        AppFacade.Instance.SendNotification("command_daily_buff", this);

        m_panRole = GoHelper.Get<Transform>(transform, "pan_role");
        m_buffName = GoHelper.Get<TextMeshProUGUI>(transform, "txt_buff_name");
        m_desc = GoHelper.Get<TextMeshProUGUI>(transform , "txt_name");

        anim = transform.GetComponent<Animator>();

        UIAnimatorUtil util = transform.GetComponent<UIAnimatorUtil>();



        util.CallBackOn = () =>
        {
            anim.Play(Animation_Normal);
        };

        util.CallBackOff = () =>
        {
            Hide();
        };

        Button img_mask = GoHelper.Get<Button>(transform, "img_mask");
        if (img_mask != null)
        {
            // Existing listeners are cleared first so mask handlers don't stack up.
            img_mask.onClick?.RemoveAllListeners();
            img_mask.onClick?.AddListener(() => {
                anim.Play(Animation_Off);
            });
        }
    }

    public override void Active()
    {
        base.Active();

        AppFacade.Instance.SendNotification("view_daily_buff_set_data",
            GetBuff());

        anim.Play(Animation_On);

        MgrHelper.Sound.PlayCommonEffect(107);
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        AppFacade.Instance.SendNotification("VIEW_HALL_CHECK_VIEW_QUEUE");

        base.Hide();
    }

    public void SetIcon(string roleId)
    {
        // Clearing first keeps exactly one character model under pan_role.
        GoHelper.ClearChild(m_panRole);

        // roleId must parse as an integer, or int.Parse throws.
        RoleTemplate role = RoleCfg.GetRole(int.Parse(roleId));

        GameObject view = PathUtil.GetRole(role.animator);
        view.transform.SetParent(m_panRole);
        view.transform.localScale = Vector3.one;
        view.transform.localPosition = Vector3.zero;
    }

    public void SetBuffName(LanguageVo title)
    {
        UIHelper.SetText(m_buffName, title);
    }

    public DailyBuffVo GetBuff()
    {
        return Data as DailyBuffVo;
    }

    public void SetDesc(LanguageVo desc)
    {
        if(m_desc != null)
        {
            UIHelper.SetText(m_desc, desc);
        }
    }
}
