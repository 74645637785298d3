/*
 * Shows the enemy list in a recycling scroll view, with a count line and a help popup. InitView
 * binds widgets and hides the template and the list. The owner then sets EnemyInfos, Cur and Max
 * and calls UpdateList, which fills the rows through EnemyItemView.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EnemyView : MonoBehaviour
{
    private Transform m_content;
    private ScrollDynamicContent m_dynamicContent;
    private Transform m_template;
    private Text m_enemyNum;

    public List<EnemyVo> EnemyInfos
    {
        get;
        set;
    }

    public int Max
    {
        get;
        set;
    }

    public int Cur
    {
        get;
        set;
    }

    public void InitView()
    {
        m_content = GoHelper.Get<Transform>(transform, "sv_enemies");
        m_dynamicContent = GoHelper.Get<ScrollDynamicContent>(m_content, "content_enemies");
        m_template = GoHelper.Get<Transform>(m_dynamicContent, "item_enemies");
        m_template.gameObject.SetActive(false);
        m_dynamicContent.gameObject.SetActive(false);
        m_enemyNum = GoHelper.Get<Text>(transform, "txt_enemies");

        var helpIcon = GoHelper.Get<Transform>(transform, "node_help");
        var helpBtn = GoHelper.Get<TButton>(transform, "btn_help");
        helpIcon.gameObject.SetActive(false);

        // The help panel opens from the help button and closes from a button on the panel itself.
        helpBtn.onClick.AddListener(() =>
        {
            helpIcon.gameObject.SetActive(true);
        });

        var helpBg = helpIcon.gameObject.GetComponent<TButton>();
        helpBg.onClick.AddListener(() =>
        {
            helpIcon.gameObject.SetActive(false);
        });

    }

    public void UpdateList()
    {
        m_dynamicContent.gameObject.SetActive(true);
        UIHelper.SetText(m_enemyNum, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_enemy"), Cur, Max));
        ScrollDynamicContent scrollContent = m_dynamicContent;
        scrollContent.initItemView = (int nIndex, Transform item) =>
        {
            // Guards against the scroll view asking for an index outside the list, e.g. index 5
            // when there are 5 enemies.
            if (nIndex < 0 || nIndex >= EnemyInfos.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }

            EnemyVo data = EnemyInfos[nIndex];

            EnemyItemView itemView = item.GetComponent<EnemyItemView>();
            // Recycled items keep their EnemyItemView; only new items get the component added.
            if (itemView == null)
            {
                itemView = GoHelper.Add<EnemyItemView>(item);
            }
            itemView.EnemyInfo = data;
            itemView.InitView();
        };

        // Lays out the rows at once, then again after 0.1 s with the scroll reset to the top
        // (normalized position 1), so the list starts from its first entry.
        scrollContent.Init(EnemyInfos.Count);

        Sequence mySequence = DOTween.Sequence();
        mySequence.AppendInterval(0.1f);
        mySequence.OnComplete(() =>
        {
            ScrollRect svScrollRect = m_content.GetComponent<ScrollRect>();
            svScrollRect.verticalNormalizedPosition = 1;
            scrollContent.Init(EnemyInfos.Count);
        });
    }
}
