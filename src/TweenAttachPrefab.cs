using UnityEngine;
using AutoComposer;

/// <summary>
/// After the delay, spawns prefab_ under the target, or under this object's parent, at to_.
/// </summary>
[AddComponentMenu("PS Tween/Tween Attach Prefab")]
public class TweenAttachPrefab : TweenBase
{
    public Vector3      to_ = Vector3.zero;
    public GameObject   prefab_ = null;
    public Transform    targetTransform_ = null;
    public bool         isLocal_ = false;

    public override void OnStart(System.Action startAction = null, System.Action finishAction = null)
    {
        if (delay_ > 0.0f) {
            // The spawn only happens when the delayed call fires; SetBaseData's setDelay gives it
            // delay_, so the call itself takes no time.
            tween_ = LeanTween.delayedCall(this.gameObject, 0.0f, OnDelayCall);

            SetBaseData(tween_, startAction, (System.Action)OnDelayCall + finishAction);
        }
        else {
            // With no delay, no tween is created; the start action is never called, the finish
            // action at once.
            OnDelayCall();
            if (finishAction != null) {
                finishAction();
            }
        }
    }

    public void OnDelayCall()
    {
        if (prefab_ != null) {
            Transform parent = null;
            if (targetTransform_ == null) {
                parent = transform.parent;
            }
            else {
                parent = targetTransform_;
            }
            GameObject go = Util.AddChild(parent == null ? null : parent.gameObject, prefab_);

            if (go != null) {
                Transform tr = go.GetComponent<Transform>();
                if (isLocal_) {
                    // isLocal_ picks whether to_ is relative to the new parent or in world space.
                    tr.localPosition = to_;                    
                }
                else {
                    tr.position = to_;
                }
            }
        }
    }
    
}
