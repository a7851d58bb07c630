using System;
using UnityEngine;


/// <summary>
/// スプライトアニメーション　UGUI用
/// </summary>
[AddComponentMenu("PS Tween/Tween SpriteAnimation UGUI")]
public class TweenSpriteAnimationUGUI : TweenBase
{
    public Sprite[] sprites_;

    public override void OnStart(Action startAction = null, Action finishAction = null)
    {
        RectTransform t;
        // In group play the parent is animated. The cast throws unless that transform is a
        // RectTransform.
        if (isGroupPlay_) {
            t = (RectTransform)transform.parent;
        } else {
            t = (RectTransform)transform;
        }

		// Total time is per-frame duration times frame count, e.g. 0.1 s × 10 sprites = 1 s. An
		// empty array gives zero time.
		tween_ = LeanTween.play(t, sprites_)
			.setTime(duration_ * sprites_.Length);

		SetBaseData(tween_, startAction, finishAction);
    }
}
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

		// Reset snaps to the world position of from_, which must be assigned.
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

        // Both end points are read once at start, so moving from_ or to_ during the tween has no
        // effect on it.
        Vector3 from = from_.transform.position;
        Vector3 to 	 = to_.transform.position;

		tween_ = LeanTween.move(g, to, duration_);
		// Setting the start point means the move always begins at from_, wherever the object
		// currently is.
		tween_.setFrom(from);

		SetBaseData(tween_, startAction, finishAction);
    }
}
/// <summary>
/// テキスト色　UGUI用
/// </summary>
[AddComponentMenu("PS Tween/Tween TextColor UGUI")]
public class TweenTextColorUGUI : TweenBase
{
	public Color from_;
	public Color to_;

	public override void OnReset() {
		base.OnReset();

        RectTransform t;
        if (isGroupPlay_) {
            t = (RectTransform)transform.parent;
        } else {
            t = (RectTransform)transform;
        }

		var text = t.GetComponent<UnityEngine.UI.Text>();
		// Reset does nothing if there is no Text on the animated object.
		if(text != null) {
			text.color = from_;
		}
	}

    public override void OnStart(Action startAction = null, Action finishAction = null)
    {
        RectTransform t;
        if (isGroupPlay_) {
            t = (RectTransform)transform.parent;
        } else {
            t = (RectTransform)transform;
        }

		tween_ = LeanTween.colorText(t, to_, duration_);
		tween_.setFromColor(from_);
		SetBaseData(tween_, startAction, finishAction);
    }
}
/// <summary>
/// テキスト透明度　UGUI用
/// </summary>
[AddComponentMenu("PS Tween/Tween TextAlpha UGUI")]
public class TweenTextAlphaUGUI : TweenBase
{
	public float from_;
	public float to_;

    public override void OnStart(Action startAction = null, Action finishAction = null)
    {
        RectTransform t;
        if (isGroupPlay_) {
            t = (RectTransform)transform.parent;
        } else {
            t = (RectTransform)transform;
        }

		tween_ = LeanTween.alphaText(t, to_, duration_);
		// The alpha runs from from_ to to_, not from the current alpha.
		tween_.setFrom(from_);
		SetBaseData(tween_, startAction, finishAction);
	}
}
