// Stand-in for NGUI's UIToggle (NGUI 3.0): a check box. A click flips its value, and every change
// of the value runs the onChange delegates.

using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	/// <summary>
	/// The value the toggle starts with; setting value before Start sets this.
	/// </summary>

	public bool startsActive = false;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive;
	bool mStarted = false;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) { startsActive = value; return; }
			if (mIsActive == value) return;
			mIsActive = value;
			EventDelegate.Execute(onChange);
		}
	}

	void Start ()
	{
		if (mStarted) return;
		mIsActive = startsActive;
		mStarted = true;
	}

	void OnClick ()
	{
		if (!enabled || UIButton.Swallows(gameObject)) return;
		Start();
		value = !value;
	}
}
