using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// A coroutine that waits the given seconds, then calls the action.
/// </summary>
public class DelayToInvoke : MonoBehaviour {
	public static IEnumerator DelayToInvokeDo(Action action, float delaySeconds)
	{
		yield return new WaitForSeconds(delaySeconds);
		action();
	}
}
