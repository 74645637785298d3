/*
 * One row in the skill list. The caller sets Info, calls BindWidgets and then calls InitView.
 * InitView looks up the config for the skill's current and next level, then fills in the icon, the
 * name with its level and the description. It shows the upgrade button if a next-level config
 * exists and the full-level mark if it does not. The upgrade button asks SkillMediator to open the
 * upgrade panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SkillItemView : MonoBehaviour
{
    /// <summary>
    /// Must be set before InitView runs.
    /// </summary>
    public SkillInfo Info;

    
    private Image m_imgIcon;
    private TextMeshProUGUI m_txtName;
    private Text m_txtDesc;
    private Button m_btnUpgrade;
    private Image m_imgFull;

    public SkillItemView()
    {

    }

    public void BindWidgets()
    {
        m_imgIcon = GoHelper.Get<Image>(transform, "img_icon_skill", false);
        m_txtName = GoHelper.Get<TextMeshProUGUI>(transform, "txt_name_skill", false);
        m_txtDesc = GoHelper.Get<Text>(transform, "txt_explan_skill", false);

        m_btnUpgrade = GoHelper.Find<Button>(transform, "btn_upgrade");
        m_imgFull = GoHelper.Find<Image>(transform, "img_full_lv");
    }

    public void InitView()
    {
        var typeId = Info.typeId;

        var curLevel = Info.level;

        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        SkillServInfo curSkillCfg = servCfgProxy.Cfg.skill.GetSkill(typeId, curLevel);
        // A null next-level config means the skill is at its highest level.
        SkillServInfo nextSkillCfg = servCfgProxy.Cfg.skill.GetSkill(typeId, curLevel + 1);

        int number = 0;
        int effect = 0;

        if (curSkillCfg != null)
        {
            number = curSkillCfg.number;
            effect = curSkillCfg.effect;
            // For typeId 4 and above, the effect is multiplied by 30 before display; for example,
            // an effect of 2 shows as 60.
            if (typeId >= 4)
            {
                effect = effect * 30;
            }
        }

        m_imgIcon.sprite = AtlasUtil.GetItemIcon("icon_skill_" + typeId);
        UIHelper.SetText(m_txtName, MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_skill_name" + typeId), " Lv." + curLevel));

        SetSkillDesc(m_txtDesc, typeId, number, effect);

        m_imgFull.gameObject.SetActive(nextSkillCfg == null ? true : false);
        m_btnUpgrade.gameObject.SetActive(nextSkillCfg == null ? false : true);

        this.m_btnUpgrade.onClick.RemoveAllListeners();
        // The handler captures nextSkillCfg and curLevel as they were when it was bound, and the
        // listeners are cleared first so calling InitView again does not stack handlers.
        this.m_btnUpgrade.onClick.AddListener(delegate () {
            if (nextSkillCfg != null)
            {
                SkillMediator sMed = AppFacade.Instance.RetrieveMediator(SkillMediator.NAME) as SkillMediator;
                sMed.ShowUpgradePan(typeId, curLevel);
            }
            else
            {
                TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_level_full"));
            }
        });
    }

    void SetSkillDesc(Text text, int typeId, int number, int effect)
    {
        // When both values are 0, which includes a missing current-level config, the text comes
        // from the "txt_skill_desc_0_" key.
        if (number == 0 && effect == 0)
        {
            UIHelper.SetText(text, I18nCfg.GetI18n("txt_skill_desc_0_" + typeId));
            return;
        }

        // typeId 1 and 2 format the text with number and effect, typeId 3 formats it with a fixed
        // 1 and number, and higher typeIds append the effect to the text.
        if (typeId <= 2)
        {
            UIHelper.SetText(text, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_skill_desc" + typeId), new object[] { number, effect }));
        }
        else if (typeId == 3)
        {
            UIHelper.SetText(text, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_skill_desc" + typeId), new object[] { 1, number }));
        }
        else
        {
            UIHelper.SetText(text, MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_skill_desc" + typeId), effect.ToString()));
        }
    }
}
