using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Game;

/// <summary>
/// The table's prop panel: the card counter, the hand history and the high-level auto-play, each a
/// button that CommonTableView.SetFunctionBtn greys by the player's buffs. The counter and history
/// buttons switch their panel on or off and keep the choice for the next hands; the auto-play
/// button starts it as the robot panel's does.
/// </summary>
public class PropTipArea : MonoBehaviour
{
    private CommonTableView tableView;
    private Transform content;
    private TextMeshProUGUI highAutoNum;

    public Button CountBtn { get; private set; }
    public Button RecordBtn { get; private set; }
    public Button HighAutoBtn { get; private set; }

    private void Awake()
    {
        gameObject.AddComponent<ScreenSafeAreaAdapter>();
        content = transform.Find("Content");

        CountBtn = GoHelper.Get<TButton>(content, "count");
        RecordBtn = GoHelper.Get<TButton>(content, "record");
        HighAutoBtn = GoHelper.Get<TButton>(content, "high");
        highAutoNum = GoHelper.Get<TextMeshProUGUI>(HighAutoBtn.transform, "txt_num");

        CountBtn.onClick.AddListener(() =>
        {
            // Without the counter buff the button is grey and does nothing.
            if (GetTableProxy().me.countCard)
            {
                if (GameCacheData.IsOpenCardsRecord)
                {
                    GetTableMediator().HideFuncRecord(true);
                }
                else
                {
                    GetTableMediator().ShowFuncRecord(true);
                }
            }
            Hide();
        });
        RecordBtn.onClick.AddListener(() =>
        {
            if (GetTableProxy().me.historyRecord)
            {
                if (GameCacheData.IsOpenHistoryRecord)
                {
                    GetTableMediator().HideFuncHistory(true);
                }
                else
                {
                    GetTableMediator().ShowFuncHistory(true);
                }
            }
            Hide();
        });
        HighAutoBtn.onClick.AddListener(() =>
        {
            // 有免费权
            if (GetTableProxy().me.highLevelAiAuto)
            {
                GameCacheData.IsUseHighLevelAI = true;
                AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_START_AUTO_PLAY);
            }
            else
            {
                tableView.robotTipArea.RobotHighConditionCheck();
            }
            Hide();
        });

        Hide();
    }

    public void Init(CommonTableView tableView)
    {
        this.tableView = tableView;
    }

    /// <summary>
    /// The high-level auto-play's count beside its button.
    /// </summary>
    public void SetHighAutoLevelNum(int num)
    {
        UIHelper.SetText(highAutoNum, num.ToString());
    }

    public bool isActive()
    {
        return content.gameObject.activeSelf;
    }

    public void Show()
    {
        content.gameObject.SetActive(true);
        // Drawn above its siblings so the panel is not covered.
        transform.SetAsLastSibling();
    }

    public void Hide()
    {
        content.gameObject.SetActive(false);
    }

    public void Destroy()
    {
        if (transform != null)
            Destroy(transform.gameObject);
    }

    private CommonTableProxy GetTableProxy()
    {
        return AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
    }

    private CommonTableMediator GetTableMediator()
    {
        return AppFacade.Instance.RetrieveMediator(CommonTableMediator.NAME) as CommonTableMediator;
    }
}
