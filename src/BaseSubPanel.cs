using UnityEngine;

/// <summary>
/// Base of a panel that a view opens over itself, such as the cup bet panel.
/// </summary>
public class BaseSubPanel : MonoBehaviour
{
    /// <summary>
    /// Puts the panel under parent at its origin and full scale, hidden until it is shown.
    /// </summary>
    protected void ResetWidgetParams(Transform parent)
    {
        transform.SetParent(parent, false);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        gameObject.SetActive(false);
    }
}
