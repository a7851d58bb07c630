/*
 * Waits waitTime_ seconds, fades the CanvasGroup alpha from 1 to 0 over fadeTime_, then invokes
 * exitCall_ and destroys its GameObject. If there is no CanvasGroup, the fade is skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DestroyObjectTimer : MonoBehaviour
{
	public CanvasGroup cg_;
	[SerializeField]
	public UnityEvent exitCall_;
	public float waitTime_ = 2.0f;
	public float fadeTime_ = 2.0f;

	private void Start()
	{
		StartCoroutine(FadeOutCoroutine());
	}

	private void DestroyThis()
	{
		if (exitCall_ != null)
		{
			exitCall_.Invoke();
		}

		DestroyObject(this.gameObject);
	}

	private IEnumerator FadeOutCoroutine()
	{
		float curTime = 0f;
		float fAlpha = 1.0f;

		yield return new WaitForSeconds(waitTime_);

		if (cg_ != null)
		{
			while (curTime <= fadeTime_)
			{
				curTime += Time.deltaTime;

				// フェードアウト
				fAlpha = 1.0f - Mathf.Lerp(0, 1.0f, curTime / fadeTime_);

				// The fade is linear: with fadeTime_ at 2, alpha is 0.75 after 0.5 s.
				cg_.alpha = fAlpha;

				yield return null;
			}

			// フェードが終わり次第自動消滅
			cg_.alpha = 0;

		}

		DestroyThis();
	}
}
