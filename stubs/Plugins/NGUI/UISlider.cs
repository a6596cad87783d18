// Stand-in for NGUI's UISlider (NGUI 3.0): a progress bar or slider. It keeps its value, 0 to 1;
// nothing is drawn.

using UnityEngine;

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
