using UnityEngine;

/// <summary>
/// Screen shapes that need the safe-area inset: an iPhone with a notch, 2:1 or wider, and the
/// editor's game view set to such a shape.
/// </summary>
public class DeviceAdapterHelper
{
    public static bool IsDeviceIphoneX()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer && IsNotchShape();
    }

    public static bool IsIphoneSimulator()
    {
        return (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) && IsNotchShape();
    }

    private static bool IsNotchShape()
    {
        float longSide = Mathf.Max(Screen.width, Screen.height);
        float shortSide = Mathf.Min(Screen.width, Screen.height);
        return shortSide > 0 && longSide / shortSide >= 2f;
    }
}
