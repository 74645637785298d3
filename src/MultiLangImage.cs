using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An image drawn with words, with one sprite per Chinese variant; it shows the one for the
/// language in settings, the Hong Kong one for English and an unset language.
/// </summary>
public class MultiLangImage : MonoBehaviour
{
    public Sprite Zh_CN;
    public Sprite Zh_HK;
    public Sprite Zh_TW;

    public void SetMultiLang()
    {
        Sprite sprite;
        switch (SettingUtil.GetLang())
        {
            case enLang.Zh_CN:
                sprite = Zh_CN;
                break;
            case enLang.Zh_TW:
                sprite = Zh_TW;
                break;
            default:
                sprite = Zh_HK;
                break;
        }
        Image image = GetComponent<Image>();
        if (sprite != null && image != null)
        {
            image.sprite = sprite;
        }
    }
}
