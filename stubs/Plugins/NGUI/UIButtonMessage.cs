// Stand-in for NGUI's UIButtonMessage (NGUI 3.0): on a click, sends functionName to target (itself
// when none is set), with the button's GameObject as the argument.

using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick ()
	{
		if (!enabled || UIButton.Swallows(gameObject)) return;
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
