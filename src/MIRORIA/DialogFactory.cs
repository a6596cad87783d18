using System;
using UnityEngine;

namespace MIRORIA
{
	/// <summary>
	/// メッセージダイアログの生成。ダイアログはシーンのルートに置かれ、ボタンを押すと閉じる。
	/// bCancel makes the dialog cancelable: a tap on its background closes it with the last
	/// button's action (see Dialog_Message). The *Localize forms take text keys.
	/// </summary>
	public static class DialogFactory
	{
		/// <summary>
		/// ボタン1つのダイアログ
		/// </summary>
		public static Dialog_Message CreateOk(string title, string body, string button, Action didTap = null, bool bCancel = false)
		{
			return Create(title, body, button, didTap, null, null, bCancel);
		}

		/// <summary>
		/// ボタン1つのダイアログ(テキストはキーで指定)
		/// </summary>
		public static Dialog_Message CreateOkLocalize(string title, string body, string button, Action didTap = null, bool bCancel = false)
		{
			return CreateOk(Localization.Localize(title), Localization.Localize(body), Localization.Localize(button), didTap, bCancel);
		}

		/// <summary>
		/// ボタン2つのダイアログ
		/// </summary>
		public static Dialog_Message Create2Button(string title, string body, string button1, Action didTap1, string button2, Action didTap2, bool bCancel = false)
		{
			return Create(title, body, button1, didTap1, button2, didTap2, bCancel);
		}

		/// <summary>
		/// ボタン2つのダイアログ(テキストはキーで指定)
		/// </summary>
		public static Dialog_Message Create2ButtonLocalize(string title, string body, string button1, Action didTap1, string button2, Action didTap2, bool bCancel = false)
		{
			return Create2Button(Localization.Localize(title), Localization.Localize(body), Localization.Localize(button1), didTap1, Localization.Localize(button2), didTap2, bCancel);
		}

		/// <summary>
		/// 通信エラーなどのシステムエラー。ボタン1つ
		/// </summary>
		public static Dialog_Message CreateSystemError(string title, string body, string button, Action didTap = null, bool bCancel = false)
		{
			return Create(title, body, button, didTap, null, null, bCancel);
		}

		static Dialog_Message Create(string title, string body, string button1, Action didTap1, string button2, Action didTap2, bool bCancel)
		{
			GameObject go = new GameObject("Dialog_Message");
			Dialog_Message dialog = go.AddComponent<Dialog_Message>();
			dialog.Init(title, body, button1, didTap1, button2, didTap2, bCancel);
			return dialog;
		}
	}
}
