/*
 * Shows one VIP benefit row: InitView resolves the child widgets, then sets the inspector-provided
 * icon, title and content, and hides the Checkmark overlay when IsActive is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipItemView : MonoBehaviour
{
    public enVipBenefit     Benefit;
    public string           Title = string.Empty;
    public string           Content = string.Empty;
    public Sprite           Icon;
    public bool             IsActive;

    private Transform       m_mask;
    private Image           m_icon;
    private Text            m_title;
    private Text            m_content;


    public void InitView()
    {
        Initwidget();

        m_icon.sprite = Icon;
        m_mask.gameObject.SetActive(!IsActive);

        UIHelper.SetText(m_title, Title);
        UIHelper.SetText(m_content, Content);
    }
    
    private void Initwidget()
    {
        // A non-null m_icon marks the lookups as done, so repeated InitView calls reuse them.
        if(m_icon != null)
        {
            return;
        }

        m_icon = GoHelper.Get<Image>(transform, "img_icon", false);
        m_mask = GoHelper.Get<Transform>(transform, "Checkmark", false);
        m_title = GoHelper.Get<Text>(transform, "txt_line1", false);
        m_content = GoHelper.Get<Text>(transform, "txt_line2", false);
    }

}
