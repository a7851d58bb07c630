/*
 * Destroys its own GameObject immediately, as soon as it wakes.
 */
using UnityEngine;

public class RemoveOnAwake : MonoBehaviour
{
	void Awake()
	{
		DestroyImmediate(gameObject);
	}
}
