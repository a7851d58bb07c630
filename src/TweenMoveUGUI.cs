/*
 * Moves a UI element's anchored position from from_ to to_. OnReset snaps it to from_, and OnStart
 * tweens the RectTransform with LeanTween.move. Group-played components move their parent, which
 * must be a RectTransform.
 */
using UnityEngine;

[AddComponentMenu("PS Tween/Tween Move UGUI")]
public class TweenMoveUGUI : TweenBase
{
    public Vector3  from_;
    public Vector3  to_;

    public override void OnReset()
    {
        base.OnReset();

        RectTransform component = null;
        if (isGroupPlay_) {
            component = (RectTransform)transform.parent;
        }
        else {
            component = (RectTransform)transform;
        }
        // Assigning a Vector3 to anchoredPosition keeps only x and y, so from_.z has no effect
        // here.
        component.anchoredPosition = from_;
    }

    public override void OnStart(System.Action startAction = null, System.Action finishAction = null)
    {
        RectTransform component = null;
        if (isGroupPlay_) {
            component = (RectTransform)transform.parent;
        }
        else {
            component = (RectTransform)transform;
        }

        tween_ = LeanTween.move(component, to_, duration_);
        tween_.setFrom(from_);

        // set base data for tween
        SetBaseData(tween_, startAction, finishAction);
    }
}
