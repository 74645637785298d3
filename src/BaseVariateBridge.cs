using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Per-view holders: a hidden root for list templates, so that clearing a list leaves its template
/// alone; a root for panels a view opens over itself; and the tween sequences to kill when the view
/// goes away.
/// </summary>
public class BaseVariateBridge
{
    private readonly List<Sequence> m_cacheSequenceList = new List<Sequence>();

    public Transform ViewTemplateRoot { get; private set; }

    public Transform ViewLocalLayerRoot { get; private set; }

    /// <summary>
    /// A prefab that holds its list templates under a root of that name keeps it (the result
    /// screen reads its rows' templates there); others get an empty one.
    /// </summary>
    public void InitTemplateRoot(Transform viewRoot)
    {
        ViewTemplateRoot = viewRoot.Find("ViewTemplateRoot");
        if (ViewTemplateRoot == null)
        {
            ViewTemplateRoot = CreateRoot("ViewTemplateRoot", viewRoot);
        }
        ViewTemplateRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// The layer is the view's last child, so what it holds draws over the view.
    /// </summary>
    public void InitLocalLayerRoot(Transform viewRoot)
    {
        ViewLocalLayerRoot = CreateRoot("ViewLocalLayerRoot", viewRoot);
        ViewLocalLayerRoot.SetAsLastSibling();
    }

    public void AddCacheSequence(Sequence seq)
    {
        m_cacheSequenceList.Add(seq);
    }

    public void ClearCacheSequenceList()
    {
        foreach (Sequence seq in m_cacheSequenceList)
        {
            if (seq != null)
            {
                seq.Kill();
            }
        }
        m_cacheSequenceList.Clear();
    }

    private static Transform CreateRoot(string name, Transform viewRoot)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(viewRoot, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go.transform;
    }
}
