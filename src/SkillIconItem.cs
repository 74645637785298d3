using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One talent slot of a player's info (skill_01 to skill_03): its "icon" child shows the talent's
/// icon, and the slot is shown or hidden as a whole.
/// </summary>
public class SkillIconItem
{
    private Transform m_transform;
    private Image m_icon;

    public SkillIconItem(Transform transform)
    {
        m_transform = transform;
        m_icon = GoHelper.Get<Image>(transform, "icon");
    }

    public void SetValue(RoleTalentTemplateVo talent)
    {
        m_icon.sprite = AtlasUtil.GetItemIcon(talent.icon);
    }

    public void JustShow()
    {
        m_transform.gameObject.SetActive(true);
    }

    public void JustHide()
    {
        m_transform.gameObject.SetActive(false);
    }
}
