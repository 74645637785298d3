/*
 * Extends the UI Button with press feedback. Pointer down on an interactable button plays a press
 * animation on an optional Animator and asks MgrHelper.Sound, when it is not null, to play a
 * click. Pointer up or exit plays the release animation only if a press was recorded. The
 * m_isPressed flag links these handlers. The empty drag handlers make drag events stop at the
 * button instead of reaching a parent handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TButton : Button, IBeginDragHandler, IEndDragHandler, IDragHandler {
    // Awake is called when the script instance is being loaded.
    protected override void Awake() {
        base.Awake();
        // The Animator is optional, and every use below checks it for null.
        m_ani = transform.GetComponent<Animator>();
    }

    // Start is called before the first frame update.
    protected override void Start() {
        base.Start();
        m_isPressed = false;

        if (m_ani != null) {
            m_ani.Play("Anim_btn_Normal");
        }
    }

    #region IDragHandler implementation

    public void OnBeginDrag(PointerEventData eventData) {
    }

    public void OnEndDrag(PointerEventData eventData) {
    }

    public void OnDrag(PointerEventData eventData) {
    }

    #endregion

    public override void OnPointerClick(PointerEventData eventData) {
        base.OnPointerClick(eventData);
    }

    public override void OnPointerDown(PointerEventData eventData) {
        if (interactable) {
            if (m_ani != null) {
                m_ani.Play("Anim_btn_Press");
            }

            m_isPressed = true;
            var sound = MgrHelper.Sound;
            if (sound != null) {
                sound.PlayOnClick();
            }

            base.OnPointerDown(eventData);
        } else {
            // A non-interactable button gets no animation, no sound and no pressed flag, but the
            // base handler still runs.
            base.OnPointerDown(eventData);
        }
    }

    public override void OnPointerUp(PointerEventData eventData) {
        if (m_isPressed && m_ani != null) {
            m_ani.Play("Anim_btn_Unpress");
        }

        // The flag is cleared on both up and exit, so the release animation plays once per press;
        // for example, an exit after an up plays nothing.
        m_isPressed = false;
        base.OnPointerUp(eventData);
    }

    public override void OnPointerEnter(PointerEventData eventData) {
        base.OnPointerEnter(eventData);
    }

    public override void OnPointerExit(PointerEventData eventData) {
        if (m_isPressed && m_ani != null) {
            m_ani.Play("Anim_btn_Unpress");
        }

        m_isPressed = false;
        base.OnPointerExit(eventData);
    }

    private Animator m_ani;
    private bool m_isPressed;
}
