using System.Collections.Generic;
using UnityEngine;

namespace ElbeRixInternal
{
	/// <summary>
	/// 画面に出すログ。作られてからのログを新しい方から LINE_MAX 行まで出す。
	/// It keeps collecting while hidden, so showing it again shows what happened meanwhile.
	/// </summary>
	public class DebugLog : MonoBehaviour
	{
		static readonly int LINE_MAX = 30;		// 表示する行数

		// ログを出すラベル
		public UILabel labelLog;

		List<string> lines = new List<string>();

		void Awake()
		{
			Application.RegisterLogCallback( HandleLog );
		}

		void OnDestroy()
		{
			Application.RegisterLogCallback( null );
		}

		void HandleLog( string condition, string stackTrace, LogType type )
		{
			lines.Insert( 0, "[" + type + "] " + condition );
			if ( lines.Count > LINE_MAX )
			{
				lines.RemoveAt( lines.Count - 1 );
			}
			labelLog.text = string.Join( "\n", lines.ToArray() );
		}
	}
}
