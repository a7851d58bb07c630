/*
 * Scales a GameObject's localScale from from_ to to_. OnReset sets it at once and OnStart tweens
 * it with LeanTween.scale; when group-played, the parent is scaled instead.
 */
using UnityEngine;

[AddComponentMenu("PS Tween/Tween Scale")]
public class TweenScale : TweenBase
{
    /// <summary>
    /// Both vectors default to zero, so an untouched component shrinks the target to nothing on
    /// reset.
    /// </summary>
    public Vector3 from_;
    public Vector3 to_;

    public override void OnReset()
    {
        base.OnReset();

        Transform transform_ = null;
        if (isGroupPlay_) {
            transform_ = transform.parent;
        }
        else {
            transform_ = transform;
        }

        transform_.localScale = from_;
    }

    public override void OnStart(System.Action startAction = null, System.Action finishAction = null)
    {
        GameObject component = null;
        if (isGroupPlay_) {
            component = transform.parent.gameObject;
        }
        else {
            component = gameObject;
        }

        tween_ = LeanTween.scale(component, to_, duration_).setFrom(from_);

        // set base data for tween
        SetBaseData(tween_, startAction, finishAction);
    }
}
