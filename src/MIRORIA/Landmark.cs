/*
 * Tracks three progress flags per landmark in a dictionary keyed by landmark ID. The getters
 * answer false for an unknown ID, and the setters create the entry on first use, so only landmarks
 * that were actually set appear in the save data. Pack writes the dictionary as a flat list that
 * alternates an ID and its packed flag array, and Unpack walks that list two elements at a time.
 */
using System.Collections.Generic;

namespace MIRORIA{
	public class Landmark : IMsgPackSerializable {
		// ランドマークごとの個別データ定義
		private class Data {
			public bool IsVisible; // 極ミニマップ上にLMが表示されているかどうか
			public bool IsGGTipsFinished; // GGの吹き出しシーケンスが終わったかどうか
			public bool IsVisibleDirectionFinished; // 極ミニマップ上にLMが表示されることを確認するための、極ミニマップのスプライトを大きくするシーケンスが終わったかどうか

			public Data() {}

			public object[] Pack() {
				List<object>	list = new List<object>();

				list.Add (IsVisible);
				list.Add (IsGGTipsFinished);
				list.Add (IsVisibleDirectionFinished);

				return (list.ToArray());
			}

			public void Unpack(object[] objs) {
				if (objs == null) {
					return;
				}

				bool flag = false;
				// Each flag is read only if it is present and parses. A missing or unreadable flag
				// keeps its false default. Flags are matched through their string form, and
				// bool.TryParse accepts True and False.
				if(objs.Length > 0 && bool.TryParse(objs[0].ToString (), out flag)) {
					IsVisible = flag;
				}
				if(objs.Length > 1 && bool.TryParse(objs[1].ToString (), out flag)) {
					IsGGTipsFinished = flag;
				}
				if(objs.Length > 2 && bool.TryParse(objs[2].ToString (), out flag)) {
					IsVisibleDirectionFinished = flag;
				}

			}
		}

		private Dictionary<int, Data> datas; // intにはランドマークIDを指定する

		public Landmark() {
			datas = new Dictionary<int, Data>();
		}

		public bool IsVisible(int landmarkId) {
			if( !datas.ContainsKey(landmarkId) ) {
				return false;
			}

			return datas[landmarkId].IsVisible;
		}
		/// <summary>
		/// Only ever sets true. SetGGTipsFinished works the same way, while
		/// SetVisibleDirectionFinished takes the value to store.
		/// </summary>
		public void SetVisible(int landmarkId) {
			if( !datas.ContainsKey(landmarkId) ) {
				datas[landmarkId] = new Data();
			}

			datas[landmarkId].IsVisible = true;
		}

		public bool IsVisibleDirectionFinished(int landmarkId) {
			if( !datas.ContainsKey(landmarkId) ) {
				return false;
			}

			return datas[landmarkId].IsVisibleDirectionFinished;
		}
		public void SetVisibleDirectionFinished(int landmarkId, bool flag) {
			if( !datas.ContainsKey(landmarkId) ) {
				datas[landmarkId] = new Data();
			}

			datas[landmarkId].IsVisibleDirectionFinished = flag;
		}

		public bool IsGGTipsFinished(int landmarkId) {
			if ( !datas.ContainsKey (landmarkId) ) {
				return false;
			}

			return datas [landmarkId].IsGGTipsFinished;
		}
		public void SetGGTipsFinished(int landmarkId) { 
			if ( !datas.ContainsKey (landmarkId) ) {
				datas [landmarkId] = new Data ();
			}

			datas [landmarkId].IsGGTipsFinished = true;
		}

		// -------------------------------------------------

		public object[] Pack() {
			List<object>	list = new List<object>();

			foreach(var pair in datas) {
				list.Add (pair.Key);
				list.Add (pair.Value.Pack ());
			}
			return (list.ToArray());
		}

		public void Unpack(object[] objs) {
			// Expects pairs such as [12, [true,false,false], 15, [...]]. An element whose string
			// is not an int is skipped together with the value that follows it.
			for(int i = 0;i < objs.Length; i += 2) {
				int keyLandmarkId = 0;
				if(!int.TryParse(objs[i].ToString (), out keyLandmarkId)) {
					continue;
				}

				// これもUnpackなので
				datas[keyLandmarkId] = new Data();
				datas[keyLandmarkId].Unpack(objs[i +1] as object[]);
			}
		}
	}
}
