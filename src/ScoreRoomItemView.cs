/*
 * Fills one score-room row with up to four player slots. BindWidgets must run before InitView;
 * ScoreRoomHistoryView does this when it first adds the component. InitView moves players whose
 * name equals the current user's name to the front. It then blanks the unused slots and fills each
 * used slot with name, signed score, underline width, and a click handler that requests that
 * player's profile. Rows are reused, so every slot is fully rewritten on each call.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class ScoreRoomItemView:MonoBehaviour
{
    public ScoreRoomInfo Room;

    private Text m_txtRound;

    /// <summary>
    /// All slot arrays are fixed at 4 entries; a room with more than 4 players would index past
    /// them in the fill loop.
    /// </summary>
    private Text[] m_txtName = new Text[4];
    private Button[] m_btnTxtName = new Button[4];
    private Transform[] m_imgLine = new Transform[4];
    private RectTransform[] m_imgLineRect = new RectTransform[4];
    private Text[] m_txtScore = new Text[4];

    public void InitView()
    {
        UIHelper.SetText(m_txtRound,I18nCfg.GetI18n("txt_round").Format(Room.round));
        UserProxy userProxy=AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        List<SocrePlayerInfo> m_mySocreRecord = new List<SocrePlayerInfo>();
        // Matching uses the display name, not uid. If several players match, the last one found
        // ends up first, because each Insert(0) pushes earlier matches back.
        for (int i = 0; i < Room.players.Count; i++) {//自己排到最前面
            SocrePlayerInfo player =Room.players[i];
            if (player.intro.name==userProxy.UserInfo.name)
            {
                m_mySocreRecord.Insert(0,player);
            }
            else {
                m_mySocreRecord.Add(player);
            }
        }

        // Blanks the leftover slots; with 2 players, slots 2 and 3 get empty text, a zero-width
        // underline, and no click listeners.
        for (int i = m_mySocreRecord.Count; i < 4; i++)
        {
            m_txtName[i].text = "";
            m_txtScore[i].text = "";
            m_imgLineRect[i].sizeDelta = new Vector2(0f, m_imgLineRect[i].sizeDelta.y);
            m_btnTxtName[i].onClick.RemoveAllListeners();
        }

        for (int i = 0; i < m_mySocreRecord.Count; i++)
        {
            SocrePlayerInfo player=m_mySocreRecord[i];
            m_txtName[i].text=player.intro.name;
            m_txtScore[i].text = player.score.ToString();

            // The underline is sized to the rendered name width plus 5 units, keeping its current
            // height.
            m_imgLineRect[i].sizeDelta = new Vector2(m_txtName[i].preferredWidth + 5f, m_imgLineRect[i].sizeDelta.y);
            // Only positive scores get a plus sign: 5 shows "+5", while 0 stays "0" and -3 stays
            // "-3".
            if (player.score > 0)
            {
                m_txtScore[i].text = string.Format("+{0}",player.score);
            }
            // Old listeners are removed first so a reused row does not fire a previous player's
            // handler.
            m_btnTxtName[i].onClick.RemoveAllListeners();
            // The lambda captures this iteration's player local, so each button requests its own
            // player's uid.
            m_btnTxtName[i].onClick.AddListener(()=>
            {
                userProxy.SendUserProfile(player.intro.uid); 
            }
            );
        }
    }

    public void BindWidgets()
    {
        m_txtRound = GoHelper.Get<Text>(transform, "txt_time");

        // Expects children named node_content1 through node_content4, each holding txt_name (with
        // a Button), img_name_line and txt_num.
        for (int i = 0 ;i < 4;i++)
        {
            Transform node_content = GoHelper.Get<Transform>(transform, "node_content"+(i+1));
            m_txtName[i] = GoHelper.Get<Text>(node_content, "txt_name");
            m_btnTxtName[i] = m_txtName[i].GetComponent<Button>();

            m_imgLine[i] = GoHelper.Get<Transform>(node_content, "img_name_line");
            m_imgLineRect[i] = m_imgLine[i].GetComponent<RectTransform>();

            m_txtScore[i] = GoHelper.Get<Text>(node_content, "txt_num");                  
        }
       
    }
}
