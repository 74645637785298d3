using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One seat's line on the result screen: the player, the cards left with their count, multiplier
/// and score, the 2s still held, and the currency the server settled. Initwidget runs once,
/// SetUserInfo each hand; all numbers are the server's.
/// </summary>
public class ResultItemView : MonoBehaviour
{
    public AllMovePlayer Data;

    private enTableSite m_site;
    private Image m_avatar;
    private Text m_txtName;
    private Text m_txtCardLeft;
    private Text m_txtMultiple;
    private Text m_txtScore;
    private Text m_txtCoin;
    private Text m_txtBig2;
    private Text m_txtTalentMultiple;
    private Text m_txtRandomMultiple;
    private Transform m_winFlag;
    private Transform m_cardList;

    public void Initwidget()
    {
        m_avatar = GoHelper.Get<Image>(transform, "img_avatar");
        m_txtName = GoHelper.Get<Text>(transform, "txt_name");
        m_txtCardLeft = GoHelper.Get<Text>(transform, "txt_card_left");
        m_txtMultiple = GoHelper.Get<Text>(transform, "txt_multiple");
        m_txtScore = GoHelper.Get<Text>(transform, "txt_score");
        m_txtCoin = GoHelper.Get<Text>(transform, "txt_coin");
        m_txtBig2 = GoHelper.Get<Text>(transform, "txt_big2");
        m_txtTalentMultiple = GoHelper.Get<Text>(transform, "txt_talent_multiple");
        m_txtRandomMultiple = GoHelper.Get<Text>(transform, "txt_random_multiple");
        m_winFlag = GoHelper.Get<Transform>(transform, "img_win");
        m_cardList = GoHelper.Get<Transform>(transform, "list_cards");
    }

    public void SetSite(enTableSite site)
    {
        m_site = site;
    }

    /// <summary>
    /// result is the local player's result for the hand. talentMultiple and randomMultiple are the
    /// table's talent and random multiples, given for the local seat only and shown when above 0.
    /// </summary>
    public void SetUserInfo(string result, AllMovePlayer player, int talentMultiple, int randomMultiple)
    {
        m_avatar.sprite = player.isBot ? AtlasUtil.GetRobotAvatar() : AtlasUtil.GetAvatar(player.profile.role);
        UIHelper.SetText(m_txtName, player.profile.name);
        UIHelper.SetText(m_txtCardLeft, player.result.cardLeft.ToString());
        UIHelper.SetText(m_txtMultiple, "x" + player.result.cardLeftMultiplier);
        SetMultiple(m_txtTalentMultiple, talentMultiple);
        SetMultiple(m_txtRandomMultiple, randomMultiple);
        UIHelper.SetText(m_txtScore, player.result.cardScore.ToString());
        B2TableUtil.SetResultCoin(m_txtCoin, player.result.currency);
        B2TableUtil.HaveBig2(m_txtBig2, player);
        m_winFlag.gameObject.SetActive(B2TableUtil.IsWin(player));

        GoHelper.ClearChild(m_cardList);
        List<CardVo> cards = CommonTableProxy.Msg2Card(player.cards);
        cards.Sort(CardRule.SortOrder);
        foreach (CardVo card in cards)
        {
            B2TableUtil.CreateMiniCardItem(m_cardList, card);
        }
    }

    private void SetMultiple(Text text, int multiple)
    {
        text.gameObject.SetActive(multiple > 0);
        UIHelper.SetText(text, "x" + multiple);
    }
}
