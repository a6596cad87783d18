/*
 * Unpacks a quest clear reply. Three integers sit at indices 0 to 2, followed by four nested lists
 * at indices 3 to 6, each parsed by MsgPackHelper.ParseArrayList into its own record type.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocQuestClear : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public int QuestGroupId { get;protected set; }
		public int AllClearFlag { get;protected set; }
		public RocMapQuestInfo[] MapQuestList { get;protected set; }
		public RocPresentInfo[] PresentList { get;protected set; }
		public RocRecipeInfo[] RecipeList { get;protected set; }
		public RocEventPointInfo[] EventPointList { get;protected set; }

		#region IMsgPack implementation

		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			QuestGroupId = Convert.ToInt32(obj[1]);
			AllClearFlag = Convert.ToInt32(obj[2]);
			// The as cast gives null rather than throwing when an element is not an object[], so
			// what reaches ParseArrayList then rests on that helper.
			this.MapQuestList = MsgPackHelper.ParseArrayList<RocMapQuestInfo>(obj[3] as object[]);
			PresentList = MsgPackHelper.ParseArrayList<RocPresentInfo>(obj[4] as object[]);
			this.RecipeList = MsgPackHelper.ParseArrayList<RocRecipeInfo>(obj[5] as object[]);
			EventPointList = MsgPackHelper.ParseArrayList<RocEventPointInfo>(obj[6] as object[]);
		}

		#endregion
	}
}
