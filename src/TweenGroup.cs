/*
 * Marks every TweenBase on this object and its children as group-played, so they skip auto-play
 * and act on their parent, and keeps them in an array for the controllers. Duration is how long
 * TweenGroupSet waits before calling finishAction_.
 */
using System;
using UnityEngine;

[AddComponentMenu("PS Tween/Tween Group")]
public class TweenGroup : MonoBehaviour
{
  [SerializeField]
  private float duration_ = 0;
  private TweenBase[] tweenArray_;
  private int currentGroupIndex_ = 0;

  public Action finishAction_;

  public TweenBase[] TweenArray { get { return tweenArray_; } }
  public float Duration { get { return duration_; } set { duration_ = value; } }

  private void Awake()
  {
    tweenArray_ = transform.GetComponentsInChildren<TweenBase>();

    if (tweenArray_ != null && tweenArray_.Length > 0)
    {
      for (int i = 0; i < tweenArray_.Length; ++i)
      {
        tweenArray_[i].isGroupPlay_ = true;
      }
    }
  }

  public void OnTimeOver()
  {
    if (finishAction_ != null)
    {
      finishAction_();
    }
  }
}
