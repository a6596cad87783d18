/*
 * Holds a class code and the nested acceptance records. The records come from element 1, cast with
 * as and handed to MsgPackHelper.ParseArrayList.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocQuestAcceptList : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public RocQuestAcceptInfo[] QuestAcceptList { get;protected set; }

		#region IMsgPack implementation

		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			QuestAcceptList = MsgPackHelper.ParseArrayList<RocQuestAcceptInfo>(obj[1] as object[]);
		}

		#endregion
	}
}
