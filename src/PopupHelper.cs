/*
 * Scales UI transforms in and out with DOTween sequences. Opening goes from zero to a slight
 * overshoot, dips just below full size, then settles at one; closing runs the reverse and ends at
 * zero. The UIView overload hands its sequence to the view so a later popup can stop it, while the
 * callback overloads return theirs to the caller.
 */
using UnityEngine;
using DG.Tweening;

public class PopupHelper
{
    /// <summary>
    /// Time1 is the long leg (growing from zero or shrinking to zero) and Time2 and Time3 are the
    /// short wobble steps, so an open lasts 0.22 + 0.07 + 0.07 = 0.36 seconds.
    /// </summary>
    private const float Time1 = 0.22f;
    private const float Time2 = 0.07f;
    private const float Time3 = 0.07f;

    private const float Scale0 = 0;    //Zero
    private const float Scale1 = 1.02f;      //Bigger
    private const float Scale2 = 0.98f;      //Smaller
    private const float Scale3 = 1;    //normal

    public static void Popup(UIView view, Transform transform, bool bSound = true)
    {
        if (transform == null || view == null)
        {
            return;
        }

        // Stopping the previous action before resetting scale keeps two sequences from tweening
        // the same transform; the view holds the new one until OnComplete clears it.
        view.StopPopupAction();
        transform.localScale = Vector3.zero;
        var seq = DOTween.Sequence();
        view.SetActionSeq(seq);
        seq.Append(transform.DOScale(new Vector3(Scale1, Scale1, 1), Time1));
        seq.Append(transform.DOScale(new Vector3(Scale2, Scale2, 1), Time2));
        seq.Append(transform.DOScale(Vector3.one, Time3));
        seq.OnComplete(() =>
        {
            view.SetActionSeq(null);
        });
        if (bSound)
        {
            MgrHelper.Sound.PlayCommonEffect(107);
        }
    }

    /// <summary>
    /// With a null transform the callback runs at once and null is returned, so callers must handle
    /// a null sequence.
    /// </summary>
    public static Sequence Popup(Transform transform, TweenCallback callback)
    {
        if (transform == null)
        {
            if (callback != null)
            {
                callback();
            }
            return null;
        }

        transform.localScale = Vector3.zero;
        var seq = DOTween.Sequence();
        seq.Append(transform.DOScale(new Vector3(Scale1, Scale1, 1), Time1));
        seq.Append(transform.DOScale(new Vector3(Scale2, Scale2, 1), Time2));
        seq.Append(transform.DOScale(Vector3.one, Time3));
        if (callback != null)
        {
            seq.OnComplete(callback);
        }

        MgrHelper.Sound.PlayCommonEffect(107);

        return seq;
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public static Sequence Fade(Transform transform, TweenCallback callback)
    {
        if (transform == null)
        {
            if (callback != null)
            {
                callback();
            }
            return null;
        }

        var seq = DOTween.Sequence();
        seq.Append(transform.DOScale(new Vector3(Scale2, Scale2, 1), Time2));
        seq.Append(transform.DOScale(new Vector3(Scale1, Scale1, 1), Time2));
        seq.Append(transform.DOScale(Vector3.zero, Time1));
        if (callback != null)
        {
            seq.OnComplete(callback);
        }

        return seq;
    }


    public static void Fade(UIView view, Transform transform, TweenCallback callback)
    {
        callback();
    }
}
