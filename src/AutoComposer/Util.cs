/*
 * Helpers for parenting instantiated prefabs, timing code and capitalizing strings. AddChild
 * clones a prefab and attaches it to a parent: UI objects copy the prefab's RectTransform layout,
 * and other objects apply optional resets. S and E share the static tt to measure the time elapsed
 * between two calls.
 */
namespace AutoComposer

{
	using System;
	using UnityEngine;

	/// <summary>
	/// 共通ユーティリティ
	/// </summary>
	public static class Util
	{
		/// <summary>
		/// 子オブジェクトを追加する
		/// </summary>
		public static GameObject AddChild(GameObject parent, GameObject prefab)
		{
			// By default rotation is reset to identity and scale to one, position is not zeroed,
			// and the layer stays as the prefab's.
			return AddChild(parent, prefab, false, false, true, true);
		}


		/// <summary>
		/// 子オブジェクトを追加する
		/// </summary>
		public static GameObject AddChild(GameObject parent, GameObject prefab, 
			bool isZeroPosition, bool isLayerInheritance,bool isZeroRotation, bool isOneScale)
		{
			var go = UnityEngine.Object.Instantiate(prefab);
			if (go != null && parent != null)
			{
				// For RectTransforms the four flags are ignored, and anchors, pivot, size, scale
				// and rotation are copied from the prefab after parenting.
				if (go.transform.GetType() == typeof(RectTransform))
				{
					var prefabRectTransform = prefab.transform as RectTransform;
					var goRectTransform = go.transform as RectTransform;

					goRectTransform.SetParent(parent.transform);
					goRectTransform.localPosition = Vector3.zero;
					goRectTransform.anchoredPosition = prefabRectTransform.anchoredPosition;
					goRectTransform.anchorMax = prefabRectTransform.anchorMax;
					goRectTransform.anchorMin = prefabRectTransform.anchorMin;
					goRectTransform.localRotation = prefabRectTransform.localRotation;
					goRectTransform.localScale = prefabRectTransform.localScale;
					goRectTransform.pivot = prefabRectTransform.pivot;
					goRectTransform.sizeDelta = prefabRectTransform.sizeDelta;
				}
				else
				{
					Transform t = go.transform;

					t.SetParent(parent.transform);
					t.localPosition = isZeroPosition ? Vector3.zero : t.position;
					t.localRotation = isZeroRotation ? Quaternion.identity : t.localRotation;
					t.localScale = isOneScale ? Vector3.one : t.localScale;
				}

				if (isLayerInheritance)
				{
					go.layer = parent.layer;
				}
				
				
			}

			return go;
		}
		/// <summary>
		/// This holds the tick count stored by S and read by E, so calls must be paired as S then
		/// E.
		/// </summary>
		public static long tt;
		
		public static void S()
		{
			tt = System.DateTime.Now.Ticks;
		}
		
		public static void E()
		{
			// A tick is 100 nanoseconds, so a difference of 250,000 ticks logs 25 ms.
			var sabun = new System.TimeSpan(System.DateTime.Now.Ticks - tt);
			Debug.Log("Duration... : " + sabun.TotalMilliseconds);
		}

		/// <summary>
		/// 先頭を大文字へ
		/// </summary>
		public static string UppercaseFirst(string s)
		{
			// Null or empty input returns empty, and "abc" becomes "Abc".
			if (string.IsNullOrEmpty(s))
				return string.Empty;
				
			return Char.ToUpper(s[0]) + s.Substring(1);
		}
	}
}
