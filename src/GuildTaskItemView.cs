/*
 * Shows one guild task row: its description, progress as current over target, activity points, and
 * either a claimed mark or a go button depending on reward status. Callers set the public fields,
 * call BindWidgets once to find the child widgets and hook the button, then InitView to draw.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class GuildTaskItemView : MonoBehaviour {
    public LanguageVo Name = new LanguageVo();
    public int TaskId;
    public int Activity;
    public int curValue;
    public int destValue;
    
    public enGuildTaskStatus TastStatus = enGuildTaskStatus.enUnfinished;



    TextMeshProUGUI m_txtDese;
    TextMeshProUGUI m_txtValue;
    TextMeshProUGUI m_txtActitity;
    Transform m_already;
    TButton m_goBtn;

    public void BindWidgets()
    {
        m_txtDese = GoHelper.Get<TextMeshProUGUI>(transform, "txt_explan");
        m_txtValue   = GoHelper.Get<TextMeshProUGUI>(transform, "txt_num");
        m_txtActitity = GoHelper.Get<TextMeshProUGUI>(transform, "txt_active");
        m_already = GoHelper.Get<Transform>(transform, "img_already");
        m_goBtn = GoHelper.Get<TButton>(transform, "btn_go");
        m_goBtn.onClick.AddListener(delegate ()
        {
            Debug.LogFormat("On Click {0}", Name);
            //前往，豪客累积
            if (TaskId == 2 || TaskId == 4)
            {
                AppFacade.Instance.SendNotification("VIEW_HALL_QUICK_PLAY");
            }
            else //加速完成建筑
            {
                AppFacade.Instance.SendNotification("view_guild_tab", enGuildTaskTab.enAssistTask);
            }
        });
    }

    public void InitView()
    {
        UIHelper.SetText(m_txtDese, Name);
        // Progress shows as current/target, e.g. 3/10.
        UIHelper.SetText(m_txtValue, string.Format("{0}/{1}", curValue, destValue));
        UIHelper.SetText(m_txtActitity, string.Format("{0}", Activity));
        // Exactly one of the claimed mark and the go button is visible at a time.
        m_already.gameObject.SetActive(TastStatus == enGuildTaskStatus.enRewarded);
        m_goBtn.gameObject.SetActive(TastStatus != enGuildTaskStatus.enRewarded);
    }

}
