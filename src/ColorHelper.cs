using System.Globalization;
using UnityEngine;

/// <summary>
/// Named colours from the colour table, and colours from hex text.
/// </summary>
public class ColorHelper
{
    public static Color GetColor(enColor color)
    {
        return ColorCfg.GetColor(color);
    }

    /// <summary>
    /// The colour of an item quality.
    /// </summary>
    public static Color GetColor(enQuality quality)
    {
        switch (quality)
        {
            case enQuality.enQuality_Blue:
                return GetColor(enColor.Blue);
            case enQuality.enQuality_Orange:
                return GetColor(enColor.Orange);
            case enQuality.enQuality_Red:
                return GetColor(enColor.Red);
            default:
                return GetColor(enColor.White);
        }
    }

    /// <summary>
    /// "rrggbb" or "rrggbbaa", with or without a leading '#'; alpha defaults to opaque.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        hex = hex.TrimStart('#');
        float r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber) / 255f;
        float g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber) / 255f;
        float b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber) / 255f;
        float a = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) / 255f : 1f;
        return new Color(r, g, b, a);
    }
}
