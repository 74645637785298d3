using UnityEngine;

/// <summary>
/// Base of the managers that live on a GameObject of their own (UIMgr, ChatFile). The first read
/// of Instance builds a GameObject named after the type, adds the component and keeps the object
/// across scene loads.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_instance;

    /// <summary>
    /// A destroyed instance compares equal to null, so the next read builds a new one.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                m_instance = go.AddComponent<T>();
            }
            return m_instance;
        }
    }
}
