/*
 * Controls the auto-play panel. Initwidget wires the off button and looks up the card mask and the
 * two AI animation nodes, and it must run before the other methods use them. Starting auto-play
 * shows the panel, sets the shared GameCacheData flag, picks the AI animation and sends an init
 * notification after a short tween delay. Stopping clears the flag, optionally shows a tip, sends
 * a cancel notification and hides the panel. AdaptiveRect sizes a grid and the card mask to fit
 * the grid's children.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 功能面板
/// </summary>
public class FunctionAutoPlayView : MonoBehaviour
{
    private Transform m_cardsMask;
    private Transform m_lowAI;
    private Transform m_highAI;

    public void Initwidget()
    {
        Button btnOff = GoHelper.Get<Button>(transform, "btn_off");
        // Clears earlier listeners so repeated Initwidget calls do not stack handlers.
        btnOff.onClick.RemoveAllListeners();
        btnOff.onClick.AddListener(this.StopAutoPlay);

        m_cardsMask = GoHelper.Get<Transform>(transform, "img_cards_mask");
        if (m_cardsMask == null)
        {
            Debug.Log("UIAutoPlay lost cards_mask");
        }
        else
        {
            RectTransform r = m_cardsMask.GetComponent<RectTransform>();
            // The mask starts collapsed until AdaptiveRect gives it a size.
            r.sizeDelta = new Vector2(0, 0);
        }
        m_lowAI = GoHelper.Get<Transform>(transform, "node_low_ai");
        m_highAI = GoHelper.Get<Transform>(transform, "node_high_ai");
    }

    /// <summary>
    /// 切换高级/低级AI动画节点的显示
    /// </summary>
    /// <param name="bHigh"></param>
    public void SetAIAnimator(bool bHigh)
    {
        m_highAI.gameObject.SetActive(bHigh);
        m_lowAI.gameObject.SetActive(!bHigh);
    }

    public bool IsActive()
    {
        return transform.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Parameterless overload so it fits the button's onClick listener; it always shows the tip.
    /// </summary>
    private void StopAutoPlay()
    {
        this.StopAutoPlay(true);
    }

    public void StopAutoPlay(bool showTips = true)
    {
        GameCacheData.IsOpenAutoPlay = false;
        if (showTips)
        {
            TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_game_off_auto"), 0);
        }
        AppFacade.Instance.SendNotification("VIEW_FUNC_CANCLE_AUTO_PLAY");
        Hide();
    }

    public void StartAutoPlay(bool showTips)
    {
        transform.gameObject.SetActive(true);
        GameCacheData.IsOpenAutoPlay = true;
        SetAIAnimator(GameCacheData.IsUseHighLevelAI);
        // The 0.01 s interval defers the init notification instead of sending it during this call.
        Sequence q = DOTween.Sequence();
        q.PrependInterval(0.01f)
        .OnComplete(() =>
        {
            AppFacade.Instance.SendNotification("VIEW_FUNC_AUTO_PLAY_INIT");
        });
    }

    public void Hide()
    {
        transform.gameObject.SetActive(false);
    }

    public void AdaptiveRect(Transform tran)
    {
        if (m_cardsMask == null)
        {
            return;
        }
        GridLayoutGroup gridlayout = tran.GetComponent<GridLayoutGroup>();
        Vector2 cellSize = gridlayout.cellSize;
        Vector2 spacing = gridlayout.spacing;
        int count = tran.childCount;
        RectTransform trans = m_cardsMask.GetComponent<RectTransform>();
        trans.position = tran.position;
        RectTransform rectTrans = tran.GetComponent<RectTransform>();
        // The width is count cells plus the gaps between them; for example, 3 cells of 100 with
        // spacing 10 give 320. With no children the width becomes -spacing.x. The height is kept
        // unchanged.
        rectTrans.sizeDelta = new Vector2(cellSize.x * count + (count - 1) * spacing.x, rectTrans.sizeDelta.y);
        trans.sizeDelta = rectTrans.sizeDelta;
    }
}
