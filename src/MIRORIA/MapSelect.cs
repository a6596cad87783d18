/*
 * Records which map templates have already been seen, so any ID not yet recorded counts as new.
 * Only the keys are saved, as the first element of the packed list.
 */
using System.Collections.Generic;

namespace MIRORIA{
	public class MapSelect : IMsgPackSerializable{
		private Dictionary<int,bool> newFlags; // 登録したかどうかを、new TipsであるmapTemplate_id をKeyとして保存する。
		public MapSelect(){
			newFlags = new Dictionary<int,bool> ();
		}

		public bool IsNew(int map_template_id){
			// 一回でも調べたのか->する必要ないためのあるない
			return !newFlags.ContainsKey(map_template_id);
		}

		public void SetNewFlag(int map_template_id) {
			newFlags [map_template_id] = true;
		}

		public object[] Pack(){
			List<object> list = new List<object> ();
			list.Add (Pack_NewFlag());
			return (list.ToArray());
		}
		// 登録済みのmapTemplate_idを配列にする
		private object[] Pack_NewFlag() {
			List<object> list = new List<object> ();
			// Every value is true, so the keys alone carry the state.
			foreach (int key in newFlags.Keys) {
				list.Add (key);
			}
			return (list.ToArray());
		}

		public void Unpack(object[] objs) {
			// 書き込まれているデータで新規データのnew_flag_recordに置き換えちゃう
			if (objs.Length > 0) {
				Unpack_NewFlag(objs[0] as object[]);
			}
		}		
		private void Unpack_NewFlag(object[] objs) {
			if (objs == null) {
				return;
			}

			foreach(object item in objs){
				int id = 0;
				// Entries that do not parse are skipped, and loaded IDs are added to any that are
				// already recorded.
				if(int.TryParse(item.ToString(), out id)) {
					newFlags [id] = true;
				}
			}
		}
	}
}
