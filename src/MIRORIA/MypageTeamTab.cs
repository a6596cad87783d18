/*
 * Stores a true/false flag per team number. It starts with room for three, grows as needed and
 * saves the flags as a flat list.
 */
using System.Collections.Generic;
using System;

namespace MIRORIA{
	
	public class MypageTeamTab : IMsgPackSerializable{
		private bool[] bFlags;
		public MypageTeamTab(){
			bFlags = new bool[3];
		}

		public bool IsExist(int teamNumber) {
			if (teamNumber >= bFlags.Length) {
				return false;
			}

			return bFlags [teamNumber];
		}

		public void SetTab(int teamNumber) {
			if (bFlags.Length <= teamNumber) {
				// Grows the array so the index fits, e.g. setting team 5 on a three-slot array
				// resizes it to six.
				Array.Resize (ref bFlags, teamNumber + 1);
			}
			bFlags [teamNumber] = true;
		}

		public object[] Pack(){
			List<object> list = new List<object> ();
			for (int i = 0; i < bFlags.Length; i++) {
				list.Add (bFlags [i]);
			}
			return (list.ToArray());
		}

		public void Unpack(object[] objs) {
			if (objs.Length <= 0) {
				return;
			}

			// 配列長が足りなかったら増やす
			if (bFlags.Length < objs.Length) {
				// Never shrinks, so slots beyond the saved length keep their current values.
				Array.Resize (ref bFlags, objs.Length);
			}

			for (int i = 0; i < objs.Length; i++) {
				bool b = false;
				if (!bool.TryParse (objs [i].ToString (), out b)) {
					// 読み取れない場合はfalseとする
					b = false;
				}
				bFlags [i] = b;
			}
		}
	}
}
