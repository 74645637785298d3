/*
 * When enabled on an iPhone X or iPhone simulator, as the helper reports, insets this object's
 * RectTransform by fixed margins.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScreenSafeAreaAdapter:MonoBehaviour
{
    RectTransform rect;
    private void Start()
    {
        rect = GetComponent<RectTransform>();
    }
    void OnEnable()
    {
        if (DeviceAdapterHelper.IsDeviceIphoneX()|| DeviceAdapterHelper.IsIphoneSimulator())
        {
            // Fetched here because Start, which sets rect, runs after the first OnEnable.
            SetSizeIphoneX(GetComponent<RectTransform>());
            Debug.LogWarning("设备：iphoneX");
        }
    }
    void SetSizeIphoneX(RectTransform uiRoot)
    {
        int sidensafe = 54;
        int rightnsafe = 54;
        int buttomnsafe = 0;
        int topsidensafe = 28;
        // The lower-left corner moves 54 right and 28 up; the upper-right corner moves 54 left and
        // 0 down.
        uiRoot.offsetMin = new Vector2(sidensafe, topsidensafe);                //左下角往右和上空出距离
        uiRoot.offsetMax = new Vector2(-rightnsafe, -buttomnsafe);           // 右上角往左和下空出距离
    }
}
