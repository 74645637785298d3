using UnityEngine;

/// <summary>
/// Reward effects played over a widget, such as coins bursting from the coin icon.
/// </summary>
public class EfxUtil
{
    public static void ShowCoin(Transform target)
    {
        Show("Par_GetCoin", target);
    }

    public static void ShowGem(Transform target)
    {
        Show("Par_GetGem", target);
    }

    private static void Show(string particle, Transform target)
    {
        GameObject go = PathUtil.GetParticleItem(particle);
        if (go == null)
        {
            return;
        }
        go.transform.SetParent(target, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
    }
}
