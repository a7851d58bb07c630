/*
 * Moves a GameObject from from_ to to_, in world space or, with isLocal_, in local space. OnReset
 * puts the target at from_ at once, and OnStart builds a move or moveLocal tween starting at
 * from_. When group-played, the parent is moved instead.
 */
using UnityEngine;

[AddComponentMenu("PS Tween/Tween Move")]
public class TweenMove : TweenBase
{
    public Vector3  from_;
    public Vector3  to_;
    public bool     isLocal_ = false;

    public override void OnReset()
    {
        base.OnReset();

        Transform component = null;
        if (isGroupPlay_) {
            component = transform.parent;
        }
        else {
            component = transform;
        }

        if (!isLocal_) {
            component.position = from_;
        }
        else {
            component.localPosition = from_;
        }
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

        if (!isLocal_) {
            tween_ = LeanTween.move(component, to_, duration_);
        }
        else {
            tween_ = LeanTween.moveLocal(component, to_, duration_);
        }
        
        // from_ is read in the same space the tween moves in, so isLocal_ governs both the start
        // point and the target.
        tween_.setFrom(from_);

        // set base data for tween
        SetBaseData(tween_, startAction, finishAction);
    }
}
