/*
 * Steps an Image's sprite through sprites_ with LeanTween.play, on the parent when isGroupPlay_ is
 * set and on this object otherwise. duration_ is the time per sprite, so 4 sprites at 0.1 run 0.4
 * seconds.
 */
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
        if (isGroupPlay_) {
            t = (RectTransform)transform.parent;
        } else {
            t = (RectTransform)transform;
        }

		tween_ = LeanTween.play(t, sprites_)
			.setTime(duration_ * sprites_.Length);

		SetBaseData(tween_, startAction, finishAction);
    }
}
