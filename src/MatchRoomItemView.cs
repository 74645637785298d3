/*
 * Draws one row of match history: the date and time of the room in local time, and up to four
 * players with the local user listed first. Each player shows coin and trophy changes, and gains
 * carry a plus sign. Clicking a player's name requests that player's profile. BindWidgets must run
 * once before InitView, and Room must be set before each InitView call.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// 比赛场房间记录
/// </summary>
public class MatchRoomItemView : MonoBehaviour
{
    #region 字段
    public MatchRoomInfo Room;
    private Text m_txtDay;            //时间：年月日
    private Text m_txtTime;           //时间：时分秒
    /// <summary>
    /// The four slots map to the children node_content1 to node_content4 that BindWidgets finds.
    /// Players beyond the fourth are not shown.
    /// </summary>
    private Text[] m_txtName = new Text[4];
    private Button[] m_btnTxtName = new Button[4];
    private Transform[] m_imgLine = new Transform[4];
    private RectTransform[] m_imgLineRect = new RectTransform[4];
    private Text[] m_txtCoin = new Text[4];
    private Text[] m_txtTrophy = new Text[4];
    #endregion

    #region 方法
    /// <summary>
    /// 初始化
    /// </summary>
    public void InitView()
    {
        // Date parts are not zero-padded, so 4 Feb 2022 at 09:05:07 shows as "2022/2/4" and
        // "9:5:7".
        DateTime dateTime = TimeHelper.GetLocalDateTimeFromUtc(Room.dateline);
        m_txtDay.text = string.Format("{0}/{1}/{2}", dateTime.Year, dateTime.Month, dateTime.Day);
        m_txtTime.text = string.Format("{0}:{1}:{2}", dateTime.Hour, dateTime.Minute, dateTime.Second);

        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        List<MatchPlayerInfo> sortList = new List<MatchPlayerInfo>();
        foreach (MatchPlayerInfo info in Room.players)
        {
            // The local user is matched by name, not uid, and moved to the front. If several
            // entries share that name, the last one matched ends up first.
            if (info.intro.name == userProxy.UserInfo.name)
            {
                sortList.Insert(0, info);
            }
            else
            {
                sortList.Add(info);
            }
        }
        // One row per player; rows past the end of the list are cleared, so a reused item keeps no
        // player of the room it showed before.
        for (int i = 0; i < m_txtName.Length; i++)
        {
            if (i >= sortList.Count)
            {
                m_txtName[i].text = string.Empty;
                m_txtCoin[i].text = string.Empty;
                m_txtTrophy[i].text = string.Empty;
                m_imgLineRect[i].sizeDelta = new Vector2(0f, m_imgLineRect[i].sizeDelta.y);
                m_btnTxtName[i].onClick.RemoveAllListeners();
                continue;
            }
            MatchPlayerInfo player = sortList[i];
            m_txtName[i].text = player.intro.name;
            m_txtCoin[i].text = player.coin.ToString();
            m_txtTrophy[i].text = player.trophy.ToString();
            // The underline under the name is stretched to the name's preferred width plus 5, and
            // its height is kept.
            m_imgLineRect[i].sizeDelta = new Vector2(m_txtName[i].preferredWidth + 5f, m_imgLineRect[i].sizeDelta.y);
            // Zero and losses keep the plain ToString text, so 0 shows "0" and -30 shows "-30",
            // while 30 shows "+30".
            if (player.coin > 0)
            {
                m_txtCoin[i].text = string.Format("+{0}", player.coin);
            }
            if (player.trophy > 0)
            {
                m_txtTrophy[i].text = string.Format("+{0}", player.trophy);
            }
            // Old listeners are removed first, so a reused row does not open the profile of a
            // player it showed before.
            m_btnTxtName[i].onClick.RemoveAllListeners();
            // player is declared inside the loop, so each closure keeps its own player's uid.
            m_btnTxtName[i].onClick.AddListener(() => { userProxy.SendUserProfile(player.intro.uid); });
        }
    }
    /// <summary>
    /// 绑定数据
    /// </summary>
    public void BindWidgets()
    {
        m_txtDay = GoHelper.Get<Text>(transform, "txt_day");
        m_txtTime = GoHelper.Get<Text>(transform, "txt_time");
        // The loop count of 4 must match the length of the slot arrays.
        for (int i = 0; i < 4; i++)
        {
            Transform tran = GoHelper.Get<Transform>(transform, "node_content" + (i + 1));
            m_txtName[i] = GoHelper.Get<Text>(tran, "txt_name");
            m_btnTxtName[i] = m_txtName[i].GetComponent<Button>();
            m_imgLine[i] = GoHelper.Get<Transform>(tran, "img_name_line");
            m_imgLineRect[i] = m_imgLine[i].GetComponent<RectTransform>();
            Transform tranCoin = GoHelper.Get<Transform>(tran, "node_number");
            m_txtCoin[i] = GoHelper.Get<Text>(tranCoin, "txt_num");
            Transform tranTrophy = GoHelper.Get<Transform>(tran, "node_licensing_skills");
            m_txtTrophy[i] = GoHelper.Get<Text>(tranTrophy, "txt_num");
        }
    }
    #endregion
}
