using UnityEngine;

/// <summary>
/// Resource paths of the prefabs, and loading them. Views live under UI/ (table views under
/// UI/Game/, shared ones under UI/Common/); characters, titles, particles, animations and the
/// special-card effects have folders of their own.
/// </summary>
public class PathUtil
{
    public static string GetUIPath(string name)
    {
        return "UI/" + name;
    }

    public static string GetGameUIPath(string name)
    {
        return GetUIPath("Game/" + name);
    }

    public static string GetCommonUIPath(string name)
    {
        return GetUIPath("Common/" + name);
    }

    /// <summary>
    /// instantiate true gives a new copy of the asset, false the loaded asset itself. Null when
    /// nothing is at the path.
    /// </summary>
    public static T GetAb2Obj<T>(string path, bool instantiate = true) where T : Object
    {
        T asset = MgrHelper.Res.Load<T>(path);
        if (asset == null)
        {
            Debug.LogWarning("no asset at " + path);
            return null;
        }
        return instantiate ? Object.Instantiate<T>(asset) : asset;
    }

    public static GameObject GetUIGo(string name)
    {
        return GetAb2Obj<GameObject>(GetUIPath(name), true);
    }

    public static GameObject GetGameUIGo(string name)
    {
        return GetAb2Obj<GameObject>(GetGameUIPath(name), true);
    }

    /// <summary>
    /// A character's animated figure, by its animator name.
    /// </summary>
    public static GameObject GetRole(string animator)
    {
        return GetAb2Obj<GameObject>("Role/" + animator, true);
    }

    public static GameObject GetTitleGo(string name)
    {
        return GetAb2Obj<GameObject>("Title/" + name, true);
    }

    public static GameObject GetAninItem(string name)
    {
        return GetAb2Obj<GameObject>("Anim/" + name, true);
    }

    public static GameObject GetStickerItem(string path)
    {
        return GetAb2Obj<GameObject>(path, true);
    }

    /// <summary>
    /// The effect shown over a seat's special play.
    /// </summary>
    public static GameObject GetSpecialCardEff(enTableSite site)
    {
        return GetGameUIGo("special_card_eff_" + site);
    }

    /// <summary>
    /// A particle effect over the interface that removes itself once its particles are gone;
    /// callers may move it under another node.
    /// </summary>
    public static GameObject GetParticleItem(string name)
    {
        GameObject go = GetAb2Obj<GameObject>("Particle/" + name, true);
        if (go != null)
        {
            go.transform.SetParent(UIRoot.Instance.messageRoot, false);
            go.AddComponent<ParticleAutoDestroyHelper>();
        }
        return go;
    }

    /// <summary>
    /// Greys out the image it is set on.
    /// </summary>
    public static Material GetGrayMaterial()
    {
        return MgrHelper.Res.Load<Material>("Materials/UIGray");
    }
}
