/*
 * A guild hall panel with four building buttons that shows each building's level and plays a short
 * upgrade effect when a level has risen since it was last seen. ShowInfo compares each level with
 * the level saved through SettingUtil, stores the newer one and starts the effect. Three buttons
 * open GuildBuildInfoView for their building, and the fourth only shows a tip. The label and
 * effect arrays are indexed by typeId - 1.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuildBuildView : MonoBehaviour
{

    TextMeshProUGUI[] m_txtLvArray;
    Animator[] m_upgradeEff;
    /// <summary>
    /// Timer that hides the effects; starting a new one kills the previous one, so only one runs at
    /// a time.
    /// </summary>
    Sequence m_seq;

    public void ShowInfo()
    {
        GuildProxy guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        foreach (var item in guildProxy.Info.building)
        {
            // typeId n writes slot n - 1: 1 is the Total button, 2 Bank, 3 Library and 4 Casino,
            // in the order BindWidgets fills them. A typeId outside 1..4 falls outside the arrays.
            UIHelper.SetText(m_txtLvArray[item.Value.typeId - 1], "Lv." + item.Value.level);
            int pastLv = SettingUtil.GetGuildBuildLv(item.Value.typeId);

            // Saving the new level right away means each rise plays the effect only once.
            if (item.Value.level > pastLv)
            {
                ShowEffect(item.Value.typeId);
                SettingUtil.SetGuildBuildLv(item.Value.typeId, item.Value.level);
            }
            // The typeId 4 label is then overwritten with Lv.1 whatever its level is.
            if (item.Value.typeId == 4)
            {
                UIHelper.SetText(m_txtLvArray[item.Value.typeId - 1], "Lv.1");
            }
        }
    }

    public void ShowEffect(int typeId)
    {
        m_upgradeEff[typeId - 1].gameObject.SetActive(true);

        // Kill(false) drops the running timer without calling its OnComplete. The new one-second
        // timer hides every effect, including any turned on by an earlier call.
        if (m_seq != null)
        {
            m_seq.Kill(false);
        }
        m_seq = DOTween.Sequence();
        m_seq.AppendInterval(1);
        m_seq.OnComplete(() =>
        {
            HideAllEffect();
        });

    }

    private void HideAllEffect()
    {
        foreach (var item in m_upgradeEff)
        {
            item.gameObject.SetActive(false);
        }
    }

    void OnClickTotal()
    {
        ShowBuildInfo(enBuildType.Total);
    }

    void OnClickBank()
    {
        ShowBuildInfo(enBuildType.Bank);
    }

    void OnClickLibarary()
    {
        ShowBuildInfo(enBuildType.Library);
    }

    void OnClickCasino()
    {
        TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_guild_build_creating"));
    }

    private void ShowBuildInfo(enBuildType type)
    {
        GuildProxy guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        BuildInfo buildInfo = guildProxy.GetBuildInfo((int)type);
        SingletonMonoBehaviour<UIMgr>.Instance.Show<GuildBuildInfoView>(buildInfo);
    }

    void Awake()
    {
        // Both arrays are sized before BindWidgets fills them, and their four slots follow the
        // button order.
        m_txtLvArray = new TextMeshProUGUI[4];
        m_upgradeEff = new Animator[4];
        BindWidgets();
    }

    void BindWidgets()
    {
        TButton btnTotal = GoHelper.Get<TButton>(transform, "btn_total");
        TButton btnBank = GoHelper.Get<TButton>(transform, "btn_bank");
        TButton btnLibrary = GoHelper.Get<TButton>(transform, "btn_library");
        TButton btnCasino = GoHelper.Get<TButton>(transform, "btn_casino");

        btnTotal.onClick.AddListener(OnClickTotal);
        btnBank.onClick.AddListener(OnClickBank);
        btnLibrary.onClick.AddListener(OnClickLibarary);
        btnCasino.onClick.AddListener(OnClickCasino);

        m_txtLvArray[0]=GoHelper.Get<TextMeshProUGUI>(btnTotal, "txt_lv");
        m_txtLvArray[1] = GoHelper.Get<TextMeshProUGUI>(btnBank, "txt_lv");
        m_txtLvArray[2] = GoHelper.Get<TextMeshProUGUI>(btnLibrary, "txt_lv");
        m_txtLvArray[3] = GoHelper.Get<TextMeshProUGUI>(btnCasino, "txt_lv");

        
        m_upgradeEff[0] = GoHelper.Get<Animator>(btnTotal, "fx_upgrade");
        m_upgradeEff[1] = GoHelper.Get<Animator>(btnBank, "fx_upgrade");
        m_upgradeEff[2] = GoHelper.Get<Animator>(btnLibrary, "fx_upgrade");
        m_upgradeEff[3] = GoHelper.Get<Animator>(btnCasino, "fx_upgrade");

        HideAllEffect();
    }
}
