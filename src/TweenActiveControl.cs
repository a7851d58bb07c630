using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ActiveToggleElement
{
    /// <summary>
    /// One object to switch, plus whether its state is undone when the tween ends.
    /// </summary>
    [SerializeField]
    public GameObject   gameObject_ = null;
    [SerializeField]
    public bool         endRevert_ = true;  // When the tween finish, this object will be hidden again.  If it is false, it will remain active.
}

/// <summary>
/// Shows the objects in activeList_ and hides those in deactiveList_, optionally reverting both
/// after a delay or duration.
/// </summary>
[AddComponentMenu("PS Tween/Tween Active Control")]
public class TweenActiveControl : TweenBase
{
    /// <summary>
    /// Both lists are iterated without null checks on the list itself, so they must be assigned.
    /// </summary>
    public List<ActiveToggleElement>  activeList_ = null;
    public List<ActiveToggleElement>  deactiveList_ = null;

    public override void OnReset()
    {
        base.OnReset();

        // Hide active list
        HideActiveList();
    }

    public override void OnStart(System.Action startAction = null, System.Action finishAction = null)
    {
        // Cancels a running tween so a restart does not leave two timers toggling the same
        // objects.
        if (tween_ != null) {
            TweenStop();
        }

        if (delay_ > 0.0f) {
            tween_ = LeanTween.delayedCall(this.gameObject, delay_, () =>
            {
                OnDelayCall();
            });

            if (finishAction != null) {
                // The revert is chained after the caller's action, so the caller's callback runs
                // first.
                finishAction += OnFinishTween;
                SetBaseData(tween_, startAction, finishAction);
            }
            else {
                SetBaseData(tween_, startAction, OnFinishTween);
            }
        }
        else {
            // With no delay, the duration alone times the revert and the caller's finish. A duration
            // of 0 means nothing is ever reverted, and the caller's finish comes at once.
            if (duration_ > 0.0f) {
                tween_ = LeanTween.delayedCall(this.gameObject, duration_, (System.Action)OnFinishTween + finishAction);
                // The revert timer follows real time, so pausing via timeScale does not hold it
                // back.
                tween_.setIgnoreTimeScale(true);
            }
            else if (finishAction != null) {
                finishAction();
            }

            OnDelayCall();
        }
    }

    /// <summary>
    /// Hide the active list.
    /// </summary>
    public void HideActiveList()
    {
        for (int i = 0; i < activeList_.Count; ++i) {
            ActiveToggleElement element = activeList_[i];
            if (element != null && element.gameObject_ != null) {
                element.gameObject_.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// End callback of tween.
    /// </summary>
    public void OnFinishTween()
    {
        Debug.Log("OnFinishTween....Revert");
        for (int i = 0; i < activeList_.Count; ++i) {
            ActiveToggleElement element = activeList_[i];
            if (element != null && element.gameObject_ != null) {
                if (element.endRevert_) {
                    element.gameObject_.SetActive(false);
                }
            }
        }
        for (int i = 0; i < deactiveList_.Count; ++i) {
            ActiveToggleElement element = deactiveList_[i];
            // Objects in deactiveList_ are shown again only when endRevert_ is set; others stay
            // hidden.
            if (element != null && element.gameObject_ != null && element.endRevert_) {
                element.gameObject_.SetActive(true);
            }
        }
    }

    /// <summary>
    /// On delay call.
    /// </summary>
    public void OnDelayCall()
    {
        // change the active
        for (int i = 0; i < activeList_.Count; ++i) {
            ActiveToggleElement element = activeList_[i];
            if (element != null && element.gameObject_ != null) {
                element.gameObject_.SetActive(true);
            }
        }
        for (int i = 0; i < deactiveList_.Count; ++i) {
            ActiveToggleElement element = deactiveList_[i];
            if (element != null && element.gameObject_ != null) {
                element.gameObject_.SetActive(false);
            }
        }
    }   
}
