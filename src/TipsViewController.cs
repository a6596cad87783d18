using System;
using UnityEngine;

/// <summary>
/// Speech bubble with a tip. A tap on the bubble calls onClose and, unless IsDestroySelf was
/// turned off, removes the bubble; a caller that keeps it can change labelSerif and reuse it. The
/// extra button shows only with a caption and an onNext to run, and closes the bubble after it.
/// </summary>
public class TipsViewController : MonoBehaviour
{
	public GameObject goBg;					//!< 吹き出しの背景.
	public UISysFontLabel labelSerif;		//!< セリフ.
	public Transform transAnchor;			//!< 吹き出しに載せる物の位置.
	public UIButtonMessage buttonNext;		//!< 遷移ボタン.
	public UISysFontLabel labelNext;		//!< 遷移ボタンの文字.

	/// <summary>
	/// Removes the bubble after a tap; off, the caller destroys it.
	/// </summary>
	public bool IsDestroySelf { get; set; }

	/// <summary>
	/// Keeps the background height as it is instead of fitting it to the text.
	/// </summary>
	public bool IsNoSetHeight { get; set; }

	/// <summary>
	/// Space above and below the text inside the background.
	/// </summary>
	private const int BgMargin = 40;

	private Action m_onNext;
	private Action m_onClose;

	void Awake()
	{
		IsDestroySelf = true;
	}

	void OnDestroy()
	{
		m_onNext = null;
		m_onClose = null;
	}

	public void Init(string text, string btn = "", Action onNext = null, Action onClose = null)
	{
		m_onNext = onNext;
		m_onClose = onClose;

		labelSerif.Text = text;

		labelNext.Text = btn;
		buttonNext.gameObject.SetActive(!string.IsNullOrEmpty(btn) && onNext != null);
		buttonNext.target = gameObject;
		buttonNext.functionName = "DidTapNext";
	}

	/// <summary>
	/// The label measures new text on its next frame, so the background follows it here.
	/// </summary>
	void LateUpdate()
	{
		if (IsNoSetHeight || goBg == null) {
			return;
		}
		UIWidget bg = goBg.GetComponent<UIWidget>();
		if (bg != null) {
			bg.height = labelSerif.height + BgMargin;
		}
	}

	// 吹き出しのタップ.
	void OnClick()
	{
		Close();
	}

	void DidTapNext()
	{
		if (m_onNext != null) {
			m_onNext();
		}
		Close();
	}

	private void Close()
	{
		if (m_onClose != null) {
			m_onClose();
		}
		if (IsDestroySelf) {
			Destroy(gameObject);
		}
	}
}
