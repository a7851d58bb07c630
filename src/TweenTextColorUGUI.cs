/*
 * Tweens a Text's colour from from_ to to_ over duration_, on the parent when isGroupPlay_ is set.
 * OnReset sets the colour to from_ at once and leaves objects without a Text untouched. OnStart
 * then tweens from from_ as well.
 */
using System;
using UnityEngine;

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
