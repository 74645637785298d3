/*
 * Base MonoBehaviour for one bag slot. Subclasses choose the operator label, the CanUse rule and
 * what the use button does. Data must be assigned before Start, which then fills the slot's name,
 * count, description, icon and quality background from the item config. CanUse also decides
 * whether the operator label is drawn in its prefab colour or in red.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Hall;

public abstract class BagItemView: MonoBehaviour
{
    public BagItemData Data
    {
        get;
        set;
    }

    /// <summary>
    /// This holds the prefab colour of the operator text, restored whenever CanUse is true.
    /// </summary>
    protected Color m_operatorDefaultColor = Color.white;
    protected Text m_name;
    protected Text m_num;
    protected Text m_desc;
    protected Text m_operator;

    public void setName(LanguageVo langName, Color color)
    {
        // Each setter skips silently when its Text was not found by InitView.
        if (!m_name) return;
        UIHelper.SetText(m_name, langName);
        m_name.color = color;
    }

    public void setDesc(LanguageVo name)
    {
        if (!m_desc) return;
        UIHelper.SetText(m_desc, name);
    }

    public void setOperator(LanguageVo lan, Color color)
    {
        if(!m_operator)  return;
        m_operator.color = color;
        UIHelper.SetText(m_operator, lan);
    }

    public void SetBg(enQuality quality)
    {
        Image bg = GoHelper.Get<Image>(transform, "img_pz");
        if (bg != null)
            bg.sprite = ItemUtil.GetColorBg(quality);
    }

    /// <summary>
    /// InitView expects Data to be set. The use button and the icon image are looked up without a
    /// null check.
    /// </summary>
    protected void InitView()
    {
        m_name = GoHelper.Get<Text>(transform, "txt_gmk");
        if (!m_name)
        {
            Debug.Log("BagItemView Error, name_text lost : txt_gmk");
        }

        m_operator = GoHelper.Get<Text>(transform, "txt_operator");
        if (!m_operator)
        {
            Debug.Log("BagItemView Error, operator_text lost : txt_operator");
        }
        else
        {
            // The prefab colour is captured here, before setOperator recolours the text below.
            m_operatorDefaultColor = m_operator.color;
        }

        m_desc = GoHelper.Get<Text>(transform, "txt_desc");
        if (!m_desc)
        {
            Debug.Log("BagItemView Error, desc_text lost : txt_desc");
        }

        GoHelper.Get<Transform>(transform, "img_info_bg").gameObject.SetActive(false);

        Button btn = GoHelper.Get<Button>(transform, "btn_use");
        btn.onClick.AddListener(OnClickUseBtn);

        setName(ItemUtil.GetName(Data.typeId), ItemConst.getColor(Data.rarity));

        m_num = GoHelper.Get<Text>(transform, "txt_num");
        // The count is shown with a prefix; a count of 3 reads "x 3".
        if (m_num != null)
            UIHelper.SetText(m_num, string.Format("x {0}",Data.GetCount()));

        //设置操作文本显示以及颜色
        setOperator(GetOperatorText(), CanUse() ? m_operatorDefaultColor : Color.red);

        setDesc(ItemUtil.GetDesc(Data.typeId));

        Image image = GoHelper.Get<Image>(transform, "img_dj_gmk");
        image.sprite = ItemUtil.GetItemSprite(Data.typeId);
        SetBg(Data.rarity);
    }

    public virtual LanguageVo GetOperatorText()
    {
        return I18nCfg.GetI18n("txt_item_oper_use");
    }

    protected virtual void Start()
    {
        // A slot without Data is left unpopulated.
        if (Data == null)
        {
            return;
        }
        InitView();
    }

    public bool IsCanUse_Box()
    {
        return false;
    }

    public abstract void OnClickUseBtn ();

    public virtual bool CanUse()
    {
        return true;
    }

    /// <summary>
    /// The item is not used locally; the type id and count are broadcast as a KeyValuePair for a
    /// listener to act on.
    /// </summary>
    public void OnUseItem(int num)
    {
        var data = new KeyValuePair<string, int>(Data.typeId, num);
        AppFacade.Instance.SendNotification(NotiConst.BAG_VIEW_ON_USE_ITEM, data);
    }
}
