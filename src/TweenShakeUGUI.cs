/*
 * Shakes a UI element around its starting anchored position, fading the shake out while drifting
 * by moveOffset_. A value tween from 0 to 1 over duration_ drives the progress. At -1, a new
 * random offset is written every frame. Otherwise, a short move tween to a new random point is
 * launched once per segment.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("PS Tween/Tween Shake UGUI")]
public class TweenShakeUGUI : TweenBase
{
  public Vector2 intensity_ = Vector2.one;
  public int durationPerShakingCount_ = -1;
  public Vector2 moveOffset_ = Vector2.zero;

  public override void OnStart(System.Action startAction = null, System.Action finishAction = null)
  {
    RectTransform rt = null;

    if (isGroupPlay_) {
      rt = (RectTransform)transform.parent;
    }
    else {
      rt = (RectTransform)transform;
    }

    // -1 selects per-frame shaking; any other value splits duration_ into that many segments, with
    // values below 1 treated as 1.
    if (durationPerShakingCount_ == -1) {
      Vector2 originalPosition = rt.anchoredPosition;
      Vector2 targetPos = Vector2.zero;

      tween_ = LeanTween.value(rt.gameObject, 0, 1, duration_)
                    .setOnUpdate((float param) =>
        {
          // Each axis gets a random unit-circle coordinate times intensity_ times (1 - param). For
          // example, intensity_ 10 at param 0.75 gives at most 2.5 units off, plus 0.75 of
          // moveOffset_.
          targetPos = originalPosition + new Vector2(Random.insideUnitCircle.x * intensity_.x * (1.0f - param),
                                                     Random.insideUnitCircle.y * intensity_.y * (1.0f - param));
          targetPos += new Vector2(moveOffset_.x * param, moveOffset_.y * param);
          rt.anchoredPosition = targetPos;
        });
    }
    else {
      float time = 0.0f;
      float movingTime = duration_ / (durationPerShakingCount_ < 1 ? 1.0f : durationPerShakingCount_);
      Vector3 originalPosition = rt.anchoredPosition;
      Vector3 targetPos = Vector3.zero;

      tween_ = LeanTween.value(rt.gameObject, 0f, 1f, duration_)
              .setOnUpdate((float param) =>
        {
          Debug.Log("Param : " + param);

          if (time == 0.0f) {
            targetPos = originalPosition + new Vector3(Random.insideUnitCircle.x * intensity_.x * (1.0f - param),
                                                       Random.insideUnitCircle.y * intensity_.y * (1.0f - param),
                                                       0f);
            targetPos += new Vector3(moveOffset_.x * param, moveOffset_.y * param, targetPos.z);
            LeanTween.move(rt, targetPos, movingTime).setFrom(rt.anchoredPosition3D).setLoopOnce().setRepeat(1);
          }
          time += Time.deltaTime / movingTime;
          if (time > 1.0f) {
            time = 0f;
          }

        });
    }
    SetBaseData(tween_, startAction, finishAction);
  }
}
