/*
 * MonoBehaviour that floats a notice upward and is driven by Update as a small state machine. It
 * waits m_idleTime (1 s), then rises at m_speed (123 units/s) until it is m_highMax (492 units)
 * above the local position recorded in Start. It then enters Disappear, where Update does nothing
 * more.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipsNoticeItemView : MonoBehaviour
{
    private float m_duration = 0; //持续时间
    private const float m_idleTime = 1f;
    private const float m_disappearTime = 2f;
    private enum enTipsNoticeItemState
    {
        Idle = 0,   //实现空停留时间
        MoveUp = 1, //设定上移的高度，开始计时消失
        Disappear = 2
    }

    private enTipsNoticeItemState state = enTipsNoticeItemState.Idle;

    private const float m_speed = 123f; //上移的速度
    private const float m_highMax = 492f;
    private Vector3 m_start = Vector3.zero;
    private float m_height = 100f;

    void Update()
    {
        // Idle counts m_duration up to one second; MoveUp reads and writes only localPosition.y.
        switch (state)
        {
            case enTipsNoticeItemState.Idle:
                m_duration += Time.deltaTime;
                if (m_duration >= m_idleTime)
                {
                    state = enTipsNoticeItemState.MoveUp;
                }
                break;
            case enTipsNoticeItemState.MoveUp:
                // The step scales with frame time; at 60 fps it is about 2.05 units per frame, so
                // the full 492-unit rise takes about 4 seconds.
                float step = m_speed * Time.deltaTime;
                Vector3 currentPos = this.transform.localPosition;
                float y = currentPos.y + step;
                // Clamps to exactly start + 492 so the last frame does not overshoot, then
                // switches to Disappear and resets m_duration.
                if (y >= (m_start.y + m_highMax))
                {
                    y = m_start.y + m_highMax;
                    state = enTipsNoticeItemState.Disappear;
                    m_duration = 0;
                }
                this.transform.localPosition = new Vector3(currentPos.x, y, currentPos.z);
                break;
            case enTipsNoticeItemState.Disappear:
                break;
            default:
                break;
        }
    }

    private void OnDisappera()
    {
        Graphic g = this.GetComponent<Graphic>();
        var c = g.color;
    }

    // Use this for initialization
    void Start()
    {
        var rectTrans = this.GetComponent<Transform>();
        m_height = rectTrans.GetComponent<RectTransform>().rect.height;
        // Start runs before the first Update, so m_start is the position the item had when it was
        // placed, and the rise limit is measured from there.
        m_start = this.transform.localPosition;
    }

    public void OnNewNotice()
    {
    }
}
