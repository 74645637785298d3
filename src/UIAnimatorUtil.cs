/*
 * Routes Animator events by their string argument. OnCallBack runs CallBackOn for "On" and
 * CallBackOff for "Off". Any other name, or a callback that is not set, is logged instead of
 * throwing.
 */
using System;
using UnityEngine;

/// <summary>
/// 使用OnCallBack作为Animator事件的回调函数。
/// </summary>
public class UIAnimatorUtil : MonoBehaviour {
    public const string ConstOn = "On";
    public const string ConstOff = "Off";
    public Action CallBackOn;
    public Action CallBackOff;

    public void OnCallBack(string eventName) {
        // Matching is exact and case-sensitive; for example, "on" goes to the invalid-event log.
        if (eventName == ConstOn) {
            if (CallBackOn == null) {
                Debug.LogFormat("Invalid CallBackOn : {0}", eventName);
            } else {
                CallBackOn.Invoke();
            }
        } else if (eventName == ConstOff) {
            if (CallBackOff == null) {
                Debug.LogFormat("Invalid CallBackOff : {0}", eventName);
            } else {
                CallBackOff.Invoke();
            }
        } else {
            Debug.LogFormat("Invalid Event : {0}", eventName);
        }
    }
}
