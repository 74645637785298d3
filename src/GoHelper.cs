using UnityEngine;

/// <summary>
/// Finds a view's widgets by name. Get searches all descendants, inactive ones too, depth first in
/// child order, and gives the first node of that name; when none is found it tries
/// parent.Find(name), which also takes a "a/b" path. Get, GetGo and Child give null when nothing
/// is found.
/// </summary>
public static class GoHelper
{
    /// <summary>
    /// logMissing false keeps a missing node quiet, for callers that check the result.
    /// </summary>
    public static T Get<T>(this Transform parent, string name, bool logMissing = true)
    {
        Transform node = FindDeep(parent, name);
        if (node == null)
        {
            node = parent.Find(name);
        }
        if (node == null)
        {
            if (logMissing)
            {
                Debug.LogWarning(string.Format("GoHelper.Get: no {0} under {1}", name, parent.name));
            }
            return default(T);
        }
        return node.GetComponent<T>();
    }

    public static T Get<T>(this Component parent, string name, bool logMissing = true)
    {
        return Get<T>(parent.transform, name, logMissing);
    }

    public static T Get<T>(GameObject parent, string name, bool logMissing = true)
    {
        return Get<T>(parent.transform, name, logMissing);
    }

    /// <summary>
    /// By a path of names below parent, such as "pan_content/txt_size".
    /// </summary>
    public static T Find<T>(Transform parent, string path)
    {
        Transform node = parent.Find(path);
        return node == null ? default(T) : node.GetComponent<T>();
    }

    public static GameObject GetGo(Transform parent, string name)
    {
        Transform node = Get<Transform>(parent, name);
        return node == null ? null : node.gameObject;
    }

    public static GameObject GetGo(GameObject parent, string name)
    {
        return GetGo(parent.transform, name);
    }

    /// <summary>
    /// A direct child only.
    /// </summary>
    public static GameObject Child(Transform parent, string name)
    {
        Transform node = parent.Find(name);
        return node == null ? null : node.gameObject;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        return Child(parent.transform, name);
    }

    /// <summary>
    /// The component on the node, added when it has none.
    /// </summary>
    public static T Add<T>(Transform node) where T : Component
    {
        T component = node.GetComponent<T>();
        if (component == null)
        {
            component = node.gameObject.AddComponent<T>();
        }
        return component;
    }

    public static T Add<T>(GameObject node) where T : Component
    {
        return Add<T>(node.transform);
    }

    /// <summary>
    /// Hides a list's item template and moves it under root, so clearing the list keeps it.
    /// </summary>
    public static void ParkTemplate(Transform template, Transform root)
    {
        template.gameObject.SetActive(false);
        template.SetParent(root);
    }

    /// <summary>
    /// A shown copy of template added to content, at scale one.
    /// </summary>
    public static Transform CreateItem(Transform template, Transform content)
    {
        Transform item = Object.Instantiate<Transform>(template);
        item.SetParent(content);
        item.localScale = Vector3.one;
        item.gameObject.SetActive(true);
        return item;
    }

    /// <summary>
    /// Destroys every child; like all destruction, it takes effect at the end of the frame.
    /// </summary>
    public static void ClearChild(this Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(parent.GetChild(i).gameObject);
        }
    }

    private static Transform FindDeep(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindDeep(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
