using UnityEngine;

/// <summary>
/// Base of UIView. A view is a plain object, not a component, so it gets here what its code calls
/// as a MonoBehaviour would: notifications to the facade, Instantiate and Destroy, and the
/// GameObject of the node UIMgr attached.
/// </summary>
public class View : Notifier
{
    /// <summary>
    /// Null until UIMgr has attached a node.
    /// </summary>
    public GameObject gameObject
    {
        get
        {
            UIView view = this as UIView;
            return view != null && view.transform != null ? view.transform.gameObject : null;
        }
    }

    protected static T Instantiate<T>(T original) where T : Object
    {
        return Object.Instantiate<T>(original);
    }

    protected static void Destroy(Object obj)
    {
        Object.Destroy(obj);
    }
}
