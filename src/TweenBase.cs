/*
 * Base class for the tween components. It holds the timing, easing, loop and repeat settings and
 * plays on Start unless a TweenGroup has set isGroupPlay_. Subclasses create tween_ in OnStart and
 * pass it to SetBaseData, which applies these settings and the completion chain.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class TweenBase : MonoBehaviour
{
  protected LTDescr tween_ = null;
  public bool isAutoPlay_ = true;
  public float duration_ = 1.0f;		//< Default animation duration
  public float delay_ = 0.0f;			//< Default animation delay
  public LeanTweenType easingType_ = LeanTweenType.linear;
  public LeanTweenLoopType loopType_ = LeanTweenLoopType.once;
  public int repeat_ = -1;
  /// <summary>
  /// This flag is not saved with the object; TweenGroup sets it in its Awake. For objects loaded
  /// together, that Awake runs before this Start, so grouped tweens skip auto-play.
  /// </summary>
  [NonSerialized]
  public bool isGroupPlay_ = false;
  public AnimationCurve animationCurve_;
  public bool ignoreTimeScale_ = false;
  public UnityEvent finishEvent_;

  void Awake()
  {
  }

  private void Start()
  {
    if (!isGroupPlay_) {
      if (isAutoPlay_) {
        OnStart();
      }
    }
  }

  public virtual void OnReset()
  {

  }

  public virtual void OnStart(Action startAction = null, Action finishAction = null)
  {

  }

  public void TweenStop()
  {
    if (tween_ != null) {
      LeanTween.cancel(tween_.id);
    }
  }

  protected void SetBaseData(LTDescr tween, Action startAction, Action finishAction)
  {
    tween.setDelay(delay_).setLoopType(loopType_).setRepeat(repeat_).setIgnoreTimeScale(ignoreTimeScale_);

    if (easingType_ == LeanTweenType.animationCurve) {
      tween.setEase(animationCurve_);
    }
    else {
      tween.setEase(easingType_);
    }

    tween.setOnComplete(() =>
    {
      if (finishAction != null) {
        finishAction();
      }

      if (finishEvent_ != null)
      {
        finishEvent_.Invoke();
      }
    });
  }
}
