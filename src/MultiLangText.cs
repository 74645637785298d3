using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a text node's text in the three Chinese variants and shows the one for the language in
/// settings; English and an unset language use the Hong Kong text. A variant never set leaves the
/// node's text as it is.
/// </summary>
public class MultiLangText : MonoBehaviour
{
    public string Zh_CN;
    public string Zh_HK;
    public string Zh_TW;

    public void SetMultiLang()
    {
        string str;
        switch (SettingUtil.GetLang())
        {
            case enLang.Zh_CN:
                str = Zh_CN;
                break;
            case enLang.Zh_TW:
                str = Zh_TW;
                break;
            default:
                str = Zh_HK;
                break;
        }
        if (str == null)
        {
            return;
        }
        // Only the text components already on the node are set.
        foreach (TextMeshProUGUI tmp in gameObject.GetComponents<TextMeshProUGUI>())
        {
            tmp.text = str;
        }
        foreach (Text text in gameObject.GetComponents<Text>())
        {
            text.text = str;
        }
    }
}
