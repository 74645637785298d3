/*
 * Hides a target object when a click or touch ends outside this object's hierarchy. Nothing
 * happens until SetValue supplies a target, or while this object is inactive. The test uses the
 * EventSystem's currently selected object, so a release over something that never becomes selected
 * counts as outside.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchAreaHelper : MonoBehaviour
{
    protected Transform content;
    protected Transform subContent;
    bool isTouching;

    GameObject hideTarget;
    void Awake()
    {
        content = this.transform;
    }

    public void SetValue(GameObject target)
    {
        hideTarget = target;
    }
    void Update()
    {
        if (null == hideTarget)
            return;

        OnAreaTouch();
    }

    void OnAreaTouch()
    {
        if (content != null && content.gameObject.activeSelf == false)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetMouseButtonUp(0) && !IsCurrentTouchOnPanel())
            {
                HidePanel();
            }
        }
        else
        {
            // On devices a touch is armed only when exactly one finger is down, and the check runs
            // on the first frame no touches remain.
            if (Input.touchCount == 1)
            {
                isTouching = true;
            }
            if (isTouching && Input.touchCount == 0)
            {
                if (!IsCurrentTouchOnPanel())
                {
                    HidePanel();
                }
                isTouching = false;
            }

        }
    }

    bool IsCurrentTouchOnPanel()
    {
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            return false;
        }
        // GetComponentsInParent includes the object itself, so selecting content directly also
        // counts as on the panel.
        Transform[] trans = EventSystem.current.currentSelectedGameObject.GetComponentsInParent<Transform>();
        for (int i = 0; i < trans.Length; i++)
        {
            if (trans[i] == content)
            {
                return true;
            }
        }
        return false;
    }

    public virtual void HidePanel()
    {
        if (hideTarget != null)
        {
            hideTarget.gameObject.SetActive(false);
        }
    }
}
