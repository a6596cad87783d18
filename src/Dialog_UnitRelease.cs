using UnityEngine;
using MIRORIA;

/// <summary>
/// Shown when the unit list is full: tells how many units are held of how many allowed, and
/// offers to go and dismiss some.
/// </summary>
public class Dialog_UnitRelease : MCView
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init()
	{
		InitInternalButton();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_UnitNum"].Text = string.Format("{0}/{1}", MIRORIA.UnitList.List.Count, PlayerData.UnitMax);

		Buttons["Button1"].target = gameObject;
		Buttons["Button1"].functionName = "DidTapRelease";
		Buttons["Button2"].target = gameObject;
		Buttons["Button2"].functionName = "DidTapClose";
	}

	// ユニット売却へ.
	private void DidTapRelease()
	{
		Destroy(gameObject);
		SceneManager.SharedInstance.GoToScene("Scene_DismissUnit");
	}

	private void DidTapClose()
	{
		Destroy(gameObject);
	}
}
