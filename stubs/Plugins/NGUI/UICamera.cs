// Stand-in for NGUI's UICamera (NGUI 3.0): the camera component that turns touches into
// OnClick/OnPress messages. Touch input comes from the start's "tap" command, which checks
// allowInput; this keeps the list of UI cameras and the global input switch.

using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	/// <summary>
	/// While false, no tap reaches the UI.
	/// </summary>

	static public bool allowInput = true;

	static List<UICamera> mList = new List<UICamera>();

	Camera mCam;

	public Camera cachedCamera
	{
		get
		{
			if (mCam == null) mCam = camera;
			return mCam;
		}
	}

	/// <summary>
	/// The camera of the first UI camera, the one that handles events.
	/// </summary>

	static public Camera mainCamera { get { return (mList.Count > 0) ? mList[0].cachedCamera : null; } }

	/// <summary>
	/// The first UI camera whose camera draws the given layer.
	/// </summary>

	static public UICamera FindCameraForLayer (int layer)
	{
		int layerMask = 1 << layer;
		foreach (UICamera cam in mList)
		{
			Camera uc = cam.cachedCamera;
			if (uc != null && (uc.cullingMask & layerMask) != 0) return cam;
		}
		return null;
	}

	void Awake () { mList.Add(this); }

	void OnDestroy () { mList.Remove(this); }
}
