/*
 * Tweens the color of a UI element from from_ to to_. OnReset assigns from_ to any Image and
 * RawImage on the target. OnStart tweens the RectTransform with LeanTween.color, starting at
 * from_. The target is the parent when group-played and this object otherwise.
 */
using UnityEngine;
using UnityEngine.UI;


[AddComponentMenu("PS Tween/Tween Color UGUI")]
public class TweenColorUGUI : TweenBase
{
    /// <summary>
    /// Both colors default to white, so an unchanged component runs a tween that changes nothing.
    /// </summary>
    public Color    from_ = Color.white;
    public Color    to_ = Color.white;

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

        Image image = component.GetComponent<Image>();
        if (image != null) {
            image.color = from_;
        }

        RawImage rawImage = component.GetComponent<RawImage>();
        if (rawImage != null) {
            rawImage.color = from_;
        }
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

        tween_ = LeanTween.color(component, to_, duration_);
        tween_.setFromColor(from_);

        // set base data for tween
        SetBaseData(tween_, startAction, finishAction);
    }
}
