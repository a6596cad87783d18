#pragma warning disable 0414
using UnityEngine;
using ElbeRix.Unity;

namespace MIRORIA.MyPage
{
	/// <summary>
	/// キャラの種類（着せ替え系）
	/// </summary>
	public enum CharaType
	{
		/// <summary>
		/// GG is 0, so a default-initialized CharaType reads as GG.
		/// </summary>
		GG,
		BBA,
		Gab,
	}

	/// <summary>
	/// ゲームで使われるキャラの行動状態
	/// </summary>
	public enum State
	{
		/// <summary>
		/// Wait is 0, so a default-initialized State reads as Wait.
		/// </summary>
		Wait,		// 待機
		Walk,		// 歩く
	}

}
