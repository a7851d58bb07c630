/*
 * Rotates a GameObject from Euler angles from_ to to_. OnReset sets the world Euler angles to
 * from_, and OnStart tweens them with LeanTween.rotate, acting on the parent when group-played.
 */
using UnityEngine;

[AddComponentMenu("PS Tween/Tween Rotate")]
public class TweenRotate : TweenBase
{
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

    transform_.eulerAngles = from_;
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

    // setFrom makes the rotation start at from_ even if OnReset was not called first.
    tween_ = LeanTween.rotate(component, to_, duration_).setFrom(from_);

    // set base data for tween
    SetBaseData(tween_, startAction, finishAction);
  }
}
