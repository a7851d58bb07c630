/*
 * Moves this object, or its parent when isGroupPlay_ is set, from from_'s world position to to_'s
 * over duration_. OnReset jumps to from_ at once. OnStart copies both positions when it starts, so
 * later moves of the marker objects don't change a running tween.
 */
using System;
using UnityEngine;

/// <summary>
/// オブジェクト間を移動するためのコンポーネント
/// </summary>
[AddComponentMenu("PS Tween/Tween TargetMove")]
public class TweenTargetMove : TweenBase
{
	public GameObject from_;
	public GameObject to_;

	public override void OnReset() {
		base.OnReset();

		Transform t;
		if (isGroupPlay_) {
			t = transform.parent;
		} else {
			t = transform;
		}

		t.position = from_.transform.position;
	}

    public override void OnStart(Action startAction = null, Action finishAction = null)
    {
		GameObject g;
		if (isGroupPlay_) {
			g = transform.parent.gameObject;
		} else {
			g = gameObject;
		}

        Vector3 from = from_.transform.position;
        Vector3 to 	 = to_.transform.position;

		tween_ = LeanTween.move(g, to, duration_);
		tween_.setFrom(from);

		SetBaseData(tween_, startAction, finishAction);
    }
}
