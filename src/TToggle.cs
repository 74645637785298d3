/*
 * Subclasses the UI Toggle with empty drag handlers, so drag events stop at the toggle instead of
 * passing to a parent handler. The pointer overrides only forward to the base Toggle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TToggle : Toggle, IBeginDragHandler, IEndDragHandler, IDragHandler {
    // Start is called before the first frame update.
    protected override void Start() {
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
        base.OnPointerDown(eventData);
    }

    public override void OnPointerUp(PointerEventData eventData) {
        base.OnPointerUp(eventData);
    }
}
