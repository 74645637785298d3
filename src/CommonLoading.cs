using UnityEngine;

/// <summary>
/// A waiting indicator inside a view: the container node shown while data loads.
/// </summary>
public class CommonLoading
{
    private readonly Transform m_container;

    public CommonLoading(Transform container)
    {
        m_container = container;
        Hide();
    }

    public void Show()
    {
        m_container.gameObject.SetActive(true);
    }

    public void Hide()
    {
        m_container.gameObject.SetActive(false);
    }
}
