/*
 * Runs any pending end callback once, clears it, then destroys the owning game object after a
 * short delay.
 */
using UnityEngine;

public class AnimationUtil : MonoBehaviour
{
    public AnimationEndCallBack CallBack;
    // Use this for initialization
    void Start()
    {

    }

    public void DestroyAnimation()
    {
        if (CallBack != null)
        {
            CallBack();
            CallBack = null;
        }
        Destroy(transform.gameObject, 0.01f);
    }

}
