/*
 * Fills one activity entry from a StoreActivityInfo, putting its day text into txt_desc and the
 * store banner sprite for its bg key into img_m_banner.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;


public class StoreActivityItemView : MonoBehaviour
{
    private Text m_desc;
    private Image m_banner;

    public void SetData(StoreActivityInfo info)
    {
        m_desc = transform.Find("txt_desc").GetComponent<Text>();
        if(m_desc != null)
            UIHelper.SetText(m_desc, info.day);

        m_banner = transform.Find("img_m_banner").GetComponent<Image>();
        if(m_banner != null)
            m_banner.sprite = AtlasUtil.GetStoreBam(info.bg);
    }
}
