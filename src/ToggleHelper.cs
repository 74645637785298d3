/*
 * Colors a Text found by TextName under this transform by its Toggle's state: SimpleYellow when
 * on, Gray when off, set once at Start and again on every change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleHelper : MonoBehaviour
{
    public string TextName = string.Empty;
    // Use this for initialization
    void Start()
    {
        var txt = GoHelper.Get<Text>(this.transform, TextName, false);
        if (txt == null)
        {
            Debug.LogFormat("ToggleUtil Error, Invalid TextName = {0}", TextName);
            return;
        }

        var tg = this.transform.GetComponent<Toggle>();
        if (tg)
        {
            tg.onValueChanged.AddListener((isOn) =>
            {
                txt.color = isOn ? ColorHelper.GetColor(enColor.SimpleYellow) : ColorHelper.GetColor(enColor.Gray);
            });
        }

        txt.color = tg.isOn ? ColorHelper.GetColor(enColor.SimpleYellow) : ColorHelper.GetColor(enColor.Gray);
    }
}
