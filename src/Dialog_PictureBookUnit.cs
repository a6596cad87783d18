using System;
using UnityEngine;
using MIRORIA;

/// <summary>
/// Picture-book card of one unit look: name and picture, with a NEW mark for a unit just
/// registered. A secret card hides name and picture. Closing runs OnClose.
/// </summary>
public class Dialog_PictureBookUnit : MCView
{
	/// <summary>
	/// 閉じた時.
	/// </summary>
	public Action OnClose { get; set; }

	protected override void OnDestroy()
	{
		OnClose = null;
		base.OnDestroy();
	}

	public void Init(int looksID, bool bSecret)
	{
		InitInternalButton();
		InitInternalSprite();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_UnitName"].Text = bSecret ? "？？？" : Localization.Localize("UNIT_LOOKS_NAME_" + looksID.ToString("x8"));
		SetNewIcon(false);

		if (!bSecret) {
			MIRORIAApp.UnitAssetManager.Load(looksID.ToString("x8"), (bundle, isError) => {
				if (isError || bundle == null) return;
				if (this == null) return;
				Sprites["UnitAvator"].atlas = (bundle as GameObject).GetComponent<UIAtlas>();
				Sprites["UnitAvator"].spriteName = "avt";
			});
		}

		Buttons["CloseButton"].target = gameObject;
		Buttons["CloseButton"].functionName = "DidTapClose";
	}

	public void SetNewIcon(bool bNew)
	{
		Sprites["NewIcon"].enabled = bNew;
	}

	/// <summary>
	/// OnClose runs before the dialog is destroyed.
	/// </summary>
	private void DidTapClose()
	{
		if (OnClose != null) {
			OnClose();
		}
		Destroy(gameObject);
	}
}
