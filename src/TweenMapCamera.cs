/*
 * Tweens a camera's orthographic size and local position together by linear blending, and calls an
 * optional delegate after each step.
 */
using System;

using UnityEngine;


public class TweenMapCamera : UITweener {
	Camera cam;
	float fromOrthoGraphicSize;
	float toOrthoGraphicSize;
	Vector3 fromCamPos;
	Vector3 toCamPos;

	System.Action updateDelegate;

	protected override void OnUpdate (float factor, bool isFinished)
	{
		cam.orthographicSize = fromOrthoGraphicSize * (1f-factor) + toOrthoGraphicSize * factor;
		cam.transform.localPosition = fromCamPos * (1f-factor) + toCamPos * factor;

		if(updateDelegate != null) updateDelegate();
	}

	static public TweenMapCamera Begin (float duration, Camera _cam, Vector3 to, float toOrthoGraphicSize, System.Action del) {
		var comp = UITweener.Begin<TweenMapCamera>(_cam.gameObject, duration);
		comp.cam = _cam;
		
		// Start values are read from the camera when Begin is called, not when the tween starts
		// playing.
		comp.fromOrthoGraphicSize = comp.cam.orthographicSize;
		comp.fromCamPos = comp.cam.transform.localPosition;
		comp.toOrthoGraphicSize = toOrthoGraphicSize;
		comp.toCamPos = to;
		
		comp.updateDelegate = del;
		
		// A zero or negative duration applies the end values at once and disables the tweener.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
