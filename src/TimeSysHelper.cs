using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the device's clock, "HH:mm", on its text node, updated when the minute changes.
/// </summary>
public class TimeSysHelper : MonoBehaviour
{
    private string m_shown;

    void Update()
    {
        string now = DateTime.Now.ToString("HH:mm");
        if (now == m_shown)
        {
            return;
        }
        m_shown = now;
        foreach (TextMeshProUGUI tmp in gameObject.GetComponents<TextMeshProUGUI>())
        {
            tmp.text = now;
        }
        foreach (Text text in gameObject.GetComponents<Text>())
        {
            text.text = now;
        }
    }
}
