/*
 * Scrolling list of guilds backed by ScrollDynamicContent, which asks for rows by index; this view
 * fills each row with a GuildListItemView.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公会列表界面
/// </summary>
public class GuildListView : MonoBehaviour
{
    private ScrollDynamicContent m_contentDynamic;
    //
    public void ShowRankList(List<GuildInfoProfile> list)
    {
        // The callback captures this list and is replaced before Init receives its count, so
        // indices are checked against the same list whose Count was passed.
        m_contentDynamic.initItemView = (nIndex, item) =>
        {
            if (nIndex < 0 || nIndex >= list.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }

            GuildListItemView vPre = item.gameObject.GetComponent<GuildListItemView>();
            // Row objects are reused, so the component is added and its widgets bound only the
            // first time a row object is seen.
            if (vPre == null)
            {
                vPre = item.gameObject.AddComponent<GuildListItemView>();
                vPre.BindWidgets();
            }
            vPre.Info = list[nIndex];
            vPre.ShowInfo();
        };
        m_contentDynamic.Init(list.Count);
    }
    void Awake()
    {
        BindWidgets();
    }

    private void BindWidgets()
    {
        m_contentDynamic = GoHelper.Get<ScrollDynamicContent>(transform, "content_rank");
        // Starts the scroll content with zero rows until ShowRankList supplies data.
        m_contentDynamic.Init(0);
    }
}
