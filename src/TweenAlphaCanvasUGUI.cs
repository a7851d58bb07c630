/*
 * Fades a CanvasGroup's alpha from from_ to to_ with LeanTween. OnReset snaps the alpha to from_
 * before OnStart builds the tween. Both pick the parent's CanvasGroup when a TweenGroup has marked
 * this component as group-played, and this object's own otherwise.
 */
using UnityEngine;


[AddComponentMenu("PS Tween/Tween AlphaCanvas UGUI")]
public class TweenAlphaCanvasUGUI : TweenBase
{
    public float    from_ = 0.0f;
    public float    to_ = 1.0f;

    public override void OnReset()
    {
        base.OnReset();

        CanvasGroup component = null;
        if (isGroupPlay_) {
            component = transform.parent.GetComponent<CanvasGroup>();
        }
        else {
            component = transform.GetComponent<CanvasGroup>();
        }

        // Without a CanvasGroup on the target, the reset leaves everything as it is.
        if (component != null) {
          component.alpha = from_;
        }   
    }

    public override void OnStart(System.Action startAction = null, System.Action finishAction = null)
    {
        CanvasGroup component = null;
        if (isGroupPlay_) {
            component = transform.parent.GetComponent<CanvasGroup>();
        }
        else {
            component = transform.GetComponent<CanvasGroup>();
        }

        tween_ = LeanTween.alphaCanvas(component, to_, duration_);
        tween_.setFrom(from_);

        // set base data for tween
        SetBaseData(tween_, startAction, finishAction);
    }
}
