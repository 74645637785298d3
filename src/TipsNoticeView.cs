using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short notices that rise over every view and go away by themselves: green for success, red for
/// refusals and errors. Each notice is also written to the log.
/// </summary>
public class TipsNoticeView
{
    /// <summary>
    /// Seconds a notice stays: it waits, rises for 4 s, then rests briefly.
    /// </summary>
    private const float LifeTime = 6f;

    private static readonly TipsNoticeView m_instance = new TipsNoticeView();

    public static TipsNoticeView Instance
    {
        get { return m_instance; }
    }

    /// <summary>
    /// delay is in milliseconds.
    /// </summary>
    public void ShowTipsGreen(string msg, float delay = 0f)
    {
        ShowTips(msg, enColor.Green, delay);
    }

    public void ShowTipsRed(string msg, float delay = 0f)
    {
        ShowTips(msg, enColor.Red, delay);
    }

    private void ShowTips(string msg, enColor color, float delay)
    {
        Debug.Log("[Tips] " + msg);
        if (delay <= 0f)
        {
            CreateTips(msg, color);
            return;
        }
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(delay / 1000f);
        seq.OnComplete(() =>
        {
            CreateTips(msg, color);
        });
    }

    private void CreateTips(string msg, enColor color)
    {
        GameObject go = PathUtil.GetAb2Obj<GameObject>(PathUtil.GetCommonUIPath("item_tips_notice"), true);
        if (go == null)
        {
            return;
        }
        go.name = "item_tips_notice";
        go.transform.SetParent(UIRoot.Instance.topRoot, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        Text txt = go.GetComponent<Text>();
        txt.text = msg;
        txt.color = ColorHelper.GetColor(color);
        go.AddComponent<TipsNoticeItemView>();
        Object.Destroy(go, LifeTime);
    }
}
