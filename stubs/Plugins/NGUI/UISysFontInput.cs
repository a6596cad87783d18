// Stand-in for the system-font label plugin's UISysFontInput: a text field typed into with the
// device keyboard. Here it keeps the text that the game or the start's "type" command puts in it.

using UnityEngine;

public class UISysFontInput : MonoBehaviour
{
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
