using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads assets by resource path and keeps each one, so a prefab, sprite or material is read once.
/// Init, run after the asset update, forgets them so that updated files are read again.
/// </summary>
public class ResMgr
{
    private readonly Dictionary<string, Object> m_assets = new Dictionary<string, Object>();

    public void Init()
    {
        m_assets.Clear();
    }

    /// <summary>
    /// Null when no asset of that type is at the path; a miss is not kept.
    /// </summary>
    public T Load<T>(string path) where T : Object
    {
        string key = typeof(T).Name + ":" + path;
        Object asset;
        if (m_assets.TryGetValue(key, out asset) && asset != null)
        {
            return asset as T;
        }
        T loaded = Resources.Load<T>(path);
        if (loaded != null)
        {
            m_assets[key] = loaded;
        }
        return loaded;
    }
}
