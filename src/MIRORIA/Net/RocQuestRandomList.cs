/*
 * Wraps a class code at index 0 and the random quest entries at index 1, which are parsed as
 * RocQuestRandomInfo records.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocQuestRandomList : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public RocQuestRandomInfo[] QuestRandomList { get;protected set; }

		#region IMsgPack implementation

		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			QuestRandomList = MsgPackHelper.ParseArrayList<RocQuestRandomInfo>(obj[1] as object[]);
		}

		#endregion
	}
}
