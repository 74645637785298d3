/*
 * Drives a pickup item through a one-way sequence, one step per frame in Update: play the appear
 * animation, wait `delay` seconds, then slide toward `Target`. On arrival it plays the vanish
 * animation and parks in a state that does nothing more. `m_animator` and `Target` must be
 * assigned.
 */
using UnityEngine;

public class ItemMove : MonoBehaviour
{
    public Transform Target;
    enItemMoveState m_state;
    public Animator m_animator;
    public float delay = 1f;
    public float speed = 0.1f;

    private void Update()
    {
        switch (m_state)
        {
            case enItemMoveState.Begin:
                m_animator.Play("Anim_get_item_on");
                m_state = enItemMoveState.Born;
                break;
            case enItemMoveState.Born:
                // Subtracts frame time until `delay` runs out. `delay` is consumed, so this wait
                // happens once per component.
                if(delay > 0)
                {
                    delay -= Time.deltaTime;
                }
                if(delay <= 0)
                {
                    m_state = enItemMoveState.Move;
                    m_animator.Play("Anim_get_item_normal");
                }
                break;
            case enItemMoveState.Move:
                // `speed` is the largest step per frame, not per second. At 0.1 and 60 fps, that
                // is about 6 units a second.
                transform.localPosition = Vector3.MoveTowards(transform.localPosition,Target.localPosition, speed);
                // Arrival means within 5 units on both x and y; z is ignored.
                if (Mathf.Abs(transform.localPosition.x- Target.localPosition.x) < 5 && Mathf.Abs(transform.localPosition.y - Target.localPosition.y) < 5)
                {
                    Debug.Log("Anim_get_item_off") ;
                    m_animator.Play("Anim_get_item_off");
                    m_state = enItemMoveState.Disappear;
                }
                break;
            case enItemMoveState.Disappear:
                break;
            default:
                break;
        }
    }
}
