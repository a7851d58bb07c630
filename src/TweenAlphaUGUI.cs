/*
 * Fades the alpha of a UI element from from_ to to_. OnReset writes from_ into the alpha of any
 * Image, RawImage and Text on the target, keeping their RGB. OnStart hands the RectTransform to
 * LeanTween.alpha, starting from from_. The target is the parent when group-played and this object
 * otherwise, and either one is cast to RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;


[AddComponentMenu("PS Tween/Tween Alpha UGUI")]
public class TweenAlphaUGUI : TweenBase
{
    public float    from_ = 0.0f;
    public float    to_ = 1.0f;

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
            // Color is a struct, so a copy is edited and assigned back; image.color.a cannot be
            // set in place.
            Color c = image.color;
            c.a = from_;
            image.color = c;
        }

        RawImage rawImage = component.GetComponent<RawImage>();
        if (rawImage != null) {
            Color c = rawImage.color;
            c.a = from_;
            rawImage.color = c;
        }

        Text text = component.GetComponent<Text>();
        if (text != null) {
            Color c = text.color;
            c.a = from_;
            text.color = c;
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

        tween_ = LeanTween.alpha(component, to_, duration_);
        tween_.setFrom(from_);

        // set base data for tween
        SetBaseData(tween_, startAction, finishAction);
    }
}
