// Stand-in for NGUI's UIPlaySound (NGUI 3.0): plays a clip when its object is clicked; the
// stand-in has no audio, so it is silent.

using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;

	void OnClick ()
	{
		if (!enabled || UIButton.Swallows(gameObject)) return;
		NGUITools.PlaySound(audioClip);
	}
}
