/*
 * One row of the guild list, reused by the scroll list. BindWidgets caches the child widgets once;
 * after that the owner sets Info and calls ShowInfo. Rows show rank, name, level and member count.
 * For a player with no guild, the row also toggles between a join button and an already-applied
 * marker.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 公会列表条item
/// </summary>
public class GuildListItemView : MonoBehaviour
{
    private Image m_imgRank;
    private TextMeshProUGUI m_txtRank;
    private Text m_txtName;
    private TextMeshProUGUI m_txtLv;
    private TextMeshProUGUI m_txtMember;
    private Button m_btnJoin;
    private Transform m_imgAlready;
    //
    private GuildInfoProfile m_info;
    /// <summary>
    /// Must be set before ShowInfo, which reads every displayed field from it.
    /// </summary>
    public GuildInfoProfile Info
    {
        get { return m_info; }
        set { m_info = value; }
    }
    public void ShowInfo()
    {
        // Ranks 1 to 3 use a medal sprite named rank_ plus the rank, so rank 2 loads rank_2; rank
        // 4 and above hide the image and show the number as text.
        m_imgRank.gameObject.SetActive(m_info.rank <= 3);
        m_txtRank.gameObject.SetActive(m_info.rank > 3);

        if (m_info.rank <= 3)
        {
            m_imgRank.sprite = AtlasUtil.GetCommonImage("rank_" + m_info.rank);
        }
        else
        {
            UIHelper.SetText(m_txtRank, m_info.rank.ToString());
        }
        UIHelper.SetText(m_txtName, m_info.name);
        UIHelper.SetText(m_txtLv, m_info.level.ToString());
        // Member count is shown as population over capacity, for example 18/30.
        UIHelper.SetText(m_txtMember, string.Format("{0}/{1}", m_info.population, m_info.maxPopulation));

        GuildProxy guildOpt = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        // The join and applied widgets are updated only when Gid is 0, meaning the player is in no
        // guild; otherwise they keep whatever state they last had.
        if (guildOpt.Gid == 0)
        {
            bool bAlready = guildOpt.IsAlreadyApplyFor(m_info.gid);
            m_btnJoin.gameObject.SetActive(!bAlready);
            m_imgAlready.gameObject.SetActive(bAlready);
        }
    }

    public void BindWidgets()
    {
        m_imgRank = GoHelper.Get<Image>(transform, "img_rank");
        m_txtRank = GoHelper.Get<TextMeshProUGUI>(transform, "txt_rank");
        m_txtName = GoHelper.Get<Text>(transform, "txt_name");
        m_txtLv = GoHelper.Get<TextMeshProUGUI>(transform, "txt_lv");
        m_txtMember = GoHelper.Get<TextMeshProUGUI>(transform, "txt_member_num");
        m_btnJoin = GoHelper.Get<Button>(transform, "btn_join");
        m_imgAlready = GoHelper.Get<Transform>(transform, "already");
        if (m_btnJoin != null)
            m_btnJoin.onClick.AddListener(OnClickJoin);
    }

    private void OnClickJoin()
    {
        GuildProxy guildOpt = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        // The row switches to the applied marker only when the request's callback runs, while the
        // click sound plays right away.
        guildOpt.SendRequest(m_info.gid, () =>
        {
            m_btnJoin.gameObject.SetActive(false);
            m_imgAlready.gameObject.SetActive(true);
        });
        MgrHelper.Sound.PlayOnClick();
    }
}
