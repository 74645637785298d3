/*
 * Hides or shows every child particle system found in Awake, by switching its GameObject on or
 * off. It does nothing when no Canvas lies above this object.
 */
using UnityEngine;

public class ParticleLayerHelper : MonoBehaviour {
    private ParticleSystem[] Particles;
    private Canvas rootCanvas;

    /// <summary>
    /// 缓存
    /// </summary>
    private Transform mTransform;

    #region 同步到最上层

    private void Awake() {
        mTransform = transform;
        rootCanvas = mTransform.GetComponentInParent<Canvas>();
        // The list is captured once, so particle systems added later are never toggled.
        Particles = mTransform.GetComponentsInChildren<ParticleSystem>();
    }

    public void OnFront() {
        if (IsNull()) {
            return;
        }
        ResetSortLayer(rootCanvas,true);
    }

    public void OnBackground() {
        if (IsNull()) {
            return;
        }
        ResetSortLayer(rootCanvas,false);
    }

    /// <summary>
    /// 上层父节点是否修改
    /// </summary>
    private bool IsNull() {
        if (mTransform == null || Particles == null) {
            return true;
        }
        // The Canvas is looked up again on each call, so a change of parent is noticed.
        rootCanvas = mTransform.GetComponentInParent<Canvas>();
        if (rootCanvas == null) {
            return true;
        }
        return false;
    }

    private void ResetSortLayer(Canvas rootCanvas,bool isShow) {
        for (int i = 0; i < Particles.Length; i++) {
            // Skips entries whose particle system has been destroyed since Awake.
            if (Particles[i] != null) {
                Particles[i].gameObject.SetActive(isShow);
            }
        }
    }

    #endregion
}
