using UnityEngine;

public class ParticleAutoDestroyHelper : MonoBehaviour
{
    public ParticleAutoDestroyCallBack CallBack;

    void Update()
    {
        if (!IsExistObject(this.transform))
        {
            if(CallBack != null)
            {
				CallBack();
				// Cleared so the callback runs only once.
				CallBack = null;
            }
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Counts as alive while this node's ParticleSystem or any descendant's ParticleSystem is alive;
    /// nodes without a ParticleSystem are skipped.
    /// </summary>
    bool IsExistObject(Transform trans)
    {
        ParticleSystem ps = trans.GetComponent<ParticleSystem>();
        if (ps != null && ps.IsAlive() == true)
        {
            return true;
        }

        int num = trans.childCount;
        for (int i = 0; i < num; i++)
        {
            Transform child = trans.GetChild(i);
            if (IsExistObject(child))
            {
                return true;
            }
        }
        return false;
    }
}
