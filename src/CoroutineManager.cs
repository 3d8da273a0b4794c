/*
 * MonoBehaviour that lets plain classes run coroutines, including one that calls an action after a
 * delay in seconds.
 */
using UnityEngine;
using System.Collections;

public class CoroutineManager : MonoBehaviour
{
	public void StartDelayCoroutine(System.Action action, float delay)
	{
		StartCoroutine(DelayedCoroutine(action, delay));
	}

	private IEnumerator DelayedCoroutine(System.Action action, float delay)
	{
		yield return new WaitForSeconds(delay);
		action();
	}
}
