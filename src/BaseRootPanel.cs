using DG.Tweening;
using UnityEngine;

/// <summary>
/// Base of the list items and panels added to a view's nodes. Its bridge is built on first use,
/// under this panel's own node.
/// </summary>
public class BaseRootPanel : MonoBehaviour
{
    private BaseVariateBridge m_varBridge;

    protected BaseVariateBridge varBridge
    {
        get
        {
            if (m_varBridge == null)
            {
                m_varBridge = new BaseVariateBridge();
                m_varBridge.InitTemplateRoot(transform);
                m_varBridge.InitLocalLayerRoot(transform);
            }
            return m_varBridge;
        }
    }

    public void AddToCacheSequenceList(Sequence seq)
    {
        varBridge.AddCacheSequence(seq);
    }

    protected virtual void OnDestroy()
    {
        if (m_varBridge != null)
        {
            m_varBridge.ClearCacheSequenceList();
        }
    }
}
