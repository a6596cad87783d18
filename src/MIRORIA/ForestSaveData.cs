/*
 * Holds two pieces of forest screen state, a picture book badge flag and a my-page badge state,
 * and saves them as a two-element list.
 */
using System.Collections.Generic;
using System;


namespace MIRORIA{
	public class ForestSaveData : IMsgPackSerializable {
		// -------------------------------------------------------------------------------
		public bool IsPicturebookBadge{ set; get; } //図鑑でユニットを手に入れてからずっとついてる赤い吹き出し
		public BadgeState MypageBadgeState{ set; get; } //依頼終了お知らせなどのbadge

		// -------------------------------------------------------------------------------
		public ForestSaveData(){
			IsPicturebookBadge = false;
		}

		// encord
		public object[] Pack() {
			List<object>	list = new List<object>();
			list.Add(IsPicturebookBadge);
			// The enum is saved by its name, not by its number.
			list.Add(MypageBadgeState.ToString());

			return (list.ToArray());
		}


		// Decord
		public void Unpack(	object[] objs ) {
			
			if(objs.Length > 0) IsPicturebookBadge = bool.Parse(objs[0].ToString());  
			// Each field is read only when the saved list is long enough. The state name comes
			// back as UTF-8 bytes and is parsed by name, so a name that no BadgeState member has
			// makes Enum.Parse throw.
			if(objs.Length > 1) MypageBadgeState = (BadgeState) Enum.Parse(typeof(BadgeState),System.Text.Encoding.UTF8.GetString(objs[1] as byte[]));
		}
		// -------------------------------------------------------------------------------
		public enum BadgeState{
			None = 0,
			On,
			End,
		}
	}
}
