/*
 * Fades the Text on this object, or on its parent when isGroupPlay_ is set, from alpha from_ to
 * to_ over duration_ through LeanTween.alphaText.
 */
using System;
using UnityEngine;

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
		tween_.setFrom(from_);
		SetBaseData(tween_, startAction, finishAction);
	}
}
