/*
 * Instantiates prefab_ under a UI parent and places it at to_'s x and y as its anchored position.
 * With a positive delay_, a zero-length delayed call goes through SetBaseData so that the spawn
 * comes after delay_. With no delay, the spawn and then the finish action run at once.
 */
using UnityEngine;
using AutoComposer;

[AddComponentMenu("PS Tween/Tween Attach Prefab UGUI")]
public class TweenAttachPrefabUGUI : TweenBase
{
    public Vector3      to_ = Vector3.zero;
    public GameObject   prefab_ = null;
    public RectTransform targetTransform_ = null;

    public override void OnStart(System.Action startAction = null, System.Action finishAction = null)
    {
        if (delay_ > 0.0f) {
            // SetBaseData's setDelay gives the call delay_, so the call itself takes no time.
            tween_ = LeanTween.delayedCall(this.gameObject, 0.0f, OnDelayCall);

            // OnDelayCall is chained ahead of finishAction because SetBaseData installs its own
            // completion callback on the tween.
            SetBaseData(tween_, startAction, (System.Action)OnDelayCall + finishAction);
        }
        else {
            OnDelayCall();
            if (finishAction != null) {
                finishAction();
            }
        }
    }

    public void OnDelayCall()
    {
        if (prefab_ != null) {
            RectTransform parent = null;
            if (targetTransform_ == null) {
                // Without a target, the prefab goes under this object's parent, which the cast
                // requires to be a RectTransform.
                parent = (RectTransform)transform.parent;
            }
            else {
                parent = targetTransform_;
            }
            GameObject go = Util.AddChild(parent == null ? null : parent.gameObject, prefab_);

            if (go != null) {
                RectTransform tr = go.GetComponent<RectTransform>();                
                tr.anchoredPosition = new Vector2(to_.x, to_.y);
            }
        }
    }
    
}
