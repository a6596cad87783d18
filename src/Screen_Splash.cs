/*
 * Waits for the tween to finish, holds waitTime seconds, toggles the tween with no delay, then
 * sets IsFinished, which Scene_Title polls.
 */
using UnityEngine;
using System.Collections;
using MIRORIA;

public class Screen_Splash : MonoBehaviour
{
	public TweenAlpha tween;

	public float waitTime;
	public bool IsFinished{get; private set;}

	IEnumerator Start()
	{
		yield return null;
		while( tween.enabled)
		{
			yield return null;
		}
		yield return new WaitForSeconds(waitTime);
		tween.delay = 0;
		tween.Toggle();
		while( tween.enabled)
		{
			yield return null;
		}
		IsFinished = true;
	}
}
