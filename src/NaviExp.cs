using UnityEngine;

/// <summary>
/// Navigator character with a speech balloon, laid over the production screens. It only shows
/// messages; the screen under it keeps its own buttons.
/// </summary>
public class NaviExp : MCView
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// bBGDisp shows the darkened background behind the navigator.
	/// </summary>
	public void Init(bool bBGDisp)
	{
		InitInternalSprite();
		InitInternalSysFontLabel();

		Sprites["Navi_Bg"].enabled = bBGDisp;
		SysFontLabels["PGM_Serif"].Text = string.Empty;
	}

	/// <summary>
	/// Replaces the message in the balloon.
	/// </summary>
	public void PlayMessage(string message)
	{
		SysFontLabels["PGM_Serif"].Text = message;
	}
}
