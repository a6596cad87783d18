/*
 * Unpacks a quest step reply. It has the same shape as RocQuestClear, except that index 2 holds
 * pioneer map records where that reply has an integer flag.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocQuestStep : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public int QuestGroupId { get;protected set; }
		public RocPioneerMapInfo[] PioneerMapList { get;protected set; }
		public RocMapQuestInfo[] MapQuestList { get;protected set; }
		public RocPresentInfo[] PresentList { get;protected set; }
		public RocRecipeInfo[] RecipeList { get;protected set; }
		public RocEventPointInfo[] EventPointList { get;protected set; }

		#region IMsgPack implementation

		/// <summary>
		/// Indices 3 to 6 carry the map quest, present, recipe and event point lists in that order.
		/// Moving any element shifts every later one.
		/// </summary>
		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			QuestGroupId = Convert.ToInt32(obj[1]);
			PioneerMapList = MsgPackHelper.ParseArrayList<RocPioneerMapInfo>(obj[2] as object[]);
			this.MapQuestList = MsgPackHelper.ParseArrayList<RocMapQuestInfo>(obj[3] as object[]);
			PresentList = MsgPackHelper.ParseArrayList<RocPresentInfo>(obj[4] as object[]);
			this.RecipeList = MsgPackHelper.ParseArrayList<RocRecipeInfo>(obj[5] as object[]);
			EventPointList = MsgPackHelper.ParseArrayList<RocEventPointInfo>(obj[6] as object[]);
		}

		#endregion
	}
}
