/*
 * Shows a post-game skill result: a win or lose title, the skill's effect percent and remaining
 * uses, and a scrolling coin number. The confirm button is withheld until the animation has
 * played. Active calls ShowInfo, which reads a ResultCoin from Data and the matching win or lose
 * skill through SkillProxy and ServCfgProxy. It then schedules the number's target at 2 s and the
 * button at 3.5 s on one DOTween sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Payload expected in SkillRegalView.Data; isWin selects the win or lose skill and coin seeds the
/// number animation.
/// </summary>
public class ResultCoin
{
    // 是否是胜利
    public bool isWin;
    // 增加的金币
    public int coin;
}

public class SkillRegalView : UIView
{
    private Transform m_bgAdd;
    private Image m_imgTitleWin;
    private Image m_imgTitleLose;
    private Text m_txtSkillAdd;
    private Text m_txtSkillAddPercent;
    private TextMeshProUGUI[] m_txtAdd = new TextMeshProUGUI[7];
    private ScrollNum m_anim;
    private Text m_txtFrequency;
    private Button m_btnDefine;
    private Sequence m_seq;

    public SkillRegalView() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
    {
        UIName = "UI_SkillRegal";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    private void ShowInfo()
    {
        SkillProxy proxy = (SkillProxy) AppFacade.Instance.RetrieveProxy(SkillProxy.NAME);
        ServCfgProxy servCfgProxy = (ServCfgProxy) AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME);
        ResultCoin ret = (ResultCoin) Data;

        int type = ret.isWin ? (int)enSkillRegalType.enWin : (int)enSkillRegalType.enLose;

        SkillInfo skillInfo = proxy.GetInfo(type);
        SkillServInfo skillServInfo = servCfgProxy.Cfg.skill.GetSkill(skillInfo.typeId, skillInfo.level);
        
        // title icon
        m_imgTitleWin.gameObject.SetActive(ret.isWin);
        m_imgTitleLose.gameObject.SetActive(!ret.isWin);
        
        // info
        UIHelper.SetText(m_txtSkillAdd, ret.isWin ? I18nCfg.GetI18n("txt_skill_addition") : I18nCfg.GetI18n("txt_skill_depletion"));
        UIHelper.SetText(m_txtSkillAddPercent, skillServInfo.effect + "%");
        // Remaining uses are the configured number minus usedNum, so 5 and 2 show 3.
        UIHelper.SetText(m_txtFrequency, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_skill_use_time"), skillServInfo.number - skillInfo.usedNum));

        SetSomeInfoActive(false);

        // Killing the previous sequence keeps its callbacks from firing into a re-shown view;
        // Kill(false) skips its completion.
        if (m_seq != null)
        {
            m_seq.Kill(false);
        }

        m_anim.SetInit(ret.coin);
        m_seq = DOTween.Sequence();
        // The number starts at ret.coin and after 2 s scrolls to ret.coin plus the proxy's coin
        // total.
        m_seq.InsertCallback(2.0f, () => m_anim.EndNum = ret.coin + proxy.GetCoin());

        m_seq.InsertCallback(3.5f, () => SetSomeInfoActive(true));
    }

    private void ShowCoinNum(int coin)
    {
        if (coin < 0)
        {
            coin = -coin;
        }
        
        string str = coin.ToString();
        var l = str.Length;
        int index = 0;
        // Writes digits right-aligned into slots 1 to 6, padding with zeros; for 345, slots 1-3
        // get 0 and slots 4-6 get 3, 4 and 5. Slot 0 is not written, and with more than six digits
        // only the leading six appear.
        for (int i = 1; i < 7; i++)
        {
            if (l - (7 - i) < 0)
            {
                UIHelper.SetText(m_txtAdd[i], "0");
            }
            else
            {
                UIHelper.SetText(m_txtAdd[i], str[index].ToString());
                ++index;
            }
        }
    }

    private void SetSomeInfoActive(bool isActive)
    {
        m_btnDefine.gameObject.SetActive(isActive);
    }

    #region 逻辑接口

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        BindWidgets();
    }
        
    public override void Active()
    {
        base.Active();
        ShowInfo();
    }

    public override void Hide()
    {
        base.Hide();
    }

    #endregion
    private void BindWidgets()
    {
        m_imgTitleWin = GoHelper.Get<Image>(transform, "img_icon_skill_add");
        m_imgTitleLose = GoHelper.Get<Image>(transform, "img_icon_skill_sub");

        m_txtSkillAdd = GoHelper.Get<Text>(transform, "txt_skill_addition");
        m_txtSkillAddPercent = GoHelper.Get<Text>(transform, "txt_addition_percent");

        for (int i = 0; i < 7; ++i)
        {
            m_txtAdd[i] = GoHelper.Get<TextMeshProUGUI>(transform, "txt_addition_num" + (i+1));
        }
        Transform t = GoHelper.Get<Transform>(transform, "txt_addition_num");
        m_anim = t.GetComponent<ScrollNum>();
        m_txtFrequency = GoHelper.Get<Text>(transform, "txt_frequency");
        m_btnDefine = GoHelper.Get<TButton>(transform, "btn_define");
        m_btnDefine.onClick.AddListener(() =>
        {
            Hide();
        });
    }
}
