using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A countdown in whole seconds on a text node. Each second it writes the time left in its format
/// (with m_content as a frame, "{0}" standing for the time) and calls SecondCallback; at zero it
/// calls OverCallback and stops. It only counts while its node is active.
/// </summary>
public class TimerHelper : MonoBehaviour
{
    public TimerSecondCallback SecondCallback;
    public TimerCallback OverCallback;
    /// <summary>
    /// Optional frame for the text, such as "Cancel({0})".
    /// </summary>
    public LanguageVo m_content;

    private enTimerFormatType m_formatType = enTimerFormatType.None;
    private int m_time;
    private float m_elapsed;
    private bool m_isRunning;

    /// <summary>
    /// Starts counting down from time seconds, or with isStart false only shows it. A time of zero
    /// or less ends at the next frame, with SecondCallback(0) first.
    /// </summary>
    public void SetBegin(int time, bool isStart = true)
    {
        m_time = Mathf.Max(0, time);
        m_elapsed = 0f;
        m_isRunning = isStart;
        ShowTime();
    }

    public void SetFormatType(enTimerFormatType formatType)
    {
        m_formatType = formatType;
        ShowTime();
    }

    public void StopClock()
    {
        m_isRunning = false;
    }

    /// <summary>
    /// Stops the countdown on the node, if it has one.
    /// </summary>
    public static void StopClock(Transform node)
    {
        TimerHelper timer = node.GetComponent<TimerHelper>();
        if (timer != null)
        {
            timer.StopClock();
        }
    }

    /// <summary>
    /// Counts the text down to the server time dateline, then calls overCallback.
    /// </summary>
    public static void AddCloc4TextMeshProUGUI(TextMeshProUGUI txt, int dateline, TimerCallback overCallback)
    {
        TimerHelper timer = GoHelper.Add<TimerHelper>(txt.transform);
        timer.SetFormatType(enTimerFormatType.HHMMSS_TextMeshPro);
        timer.SetBegin(dateline - TJTimeMgr.Instance.GetServerTime(), true);
        timer.SecondCallback = null;
        timer.OverCallback = overCallback;
    }

    void Update()
    {
        if (!m_isRunning)
        {
            return;
        }
        if (m_time > 0)
        {
            m_elapsed += Time.deltaTime;
            if (m_elapsed < 1f)
            {
                return;
            }
            m_elapsed -= 1f;
            m_time--;
            ShowTime();
        }
        if (SecondCallback != null)
        {
            SecondCallback(m_time);
        }
        if (m_time <= 0)
        {
            m_isRunning = false;
            if (OverCallback != null)
            {
                OverCallback();
            }
        }
    }

    private void ShowTime()
    {
        string str;
        switch (m_formatType)
        {
            case enTimerFormatType.Second:
            case enTimerFormatType.Second_TextMeshPro:
                str = m_time.ToString();
                break;
            case enTimerFormatType.HHMMSS:
            case enTimerFormatType.HHMMSS_TextMeshPro:
                str = TimeHelper.TimeSpan2Hms(m_time);
                break;
            case enTimerFormatType.HHMM_TextMeshPro:
                str = string.Format("{0:D2}:{1:D2}", m_time / 3600, m_time % 3600 / 60);
                break;
            case enTimerFormatType.XXmXXs_TextMeshPro:
                str = string.Format("{0:D2}m{1:D2}s", m_time / 60, m_time % 60);
                break;
            case enTimerFormatType.DAY:
                str = m_time >= 86400 ? TimeHelper.TimeSpan2Dhm(m_time) : TimeHelper.TimeSpan2Hms(m_time);
                break;
            default:
                return;
        }
        // The *_TextMeshPro formats and DAY write to a TextMeshProUGUI, the others to a Text; a
        // node with only the other kind gets the text there.
        bool isTextMeshPro = m_formatType == enTimerFormatType.Second_TextMeshPro
            || m_formatType == enTimerFormatType.HHMMSS_TextMeshPro
            || m_formatType == enTimerFormatType.HHMM_TextMeshPro
            || m_formatType == enTimerFormatType.XXmXXs_TextMeshPro
            || m_formatType == enTimerFormatType.DAY;
        TextMeshProUGUI tmp = isTextMeshPro ? GetComponent<TextMeshProUGUI>() : null;
        Text text = tmp == null ? GetComponent<Text>() : null;
        if (text == null && tmp == null)
        {
            tmp = GetComponent<TextMeshProUGUI>();
        }
        if (tmp != null)
        {
            if (m_content != null)
            {
                UIHelper.SetText(tmp, m_content, str);
            }
            else
            {
                UIHelper.SetText(tmp, str);
            }
        }
        else if (text != null)
        {
            if (m_content != null)
            {
                UIHelper.SetText(text, m_content, str);
            }
            else
            {
                UIHelper.SetText(text, str);
            }
        }
    }
}
