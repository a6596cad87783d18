/*
 * Reads one random quest entry from a seven-element array, converting each position in turn to an
 * int property.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocQuestRandomInfo : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public int QuestIndex { get;protected set; }
		public int QuestId { get;protected set; }
		public int State { get;protected set; }
		public int QuestType { get;protected set; }
		public int Difficulty { get;protected set; }
		public int NewFlag { get;protected set; }

		#region IMsgPack implementation

		/// <summary>
		/// Convert.ToInt32 turns a null element into 0. It throws on values outside the int range
		/// or of types it cannot convert.
		/// </summary>
		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			QuestIndex = Convert.ToInt32(obj[1]);
			QuestId = Convert.ToInt32(obj[2]);
			State = Convert.ToInt32(obj[3]);
			QuestType = Convert.ToInt32(obj[4]);
			Difficulty = Convert.ToInt32(obj[5]);
			NewFlag = Convert.ToInt32(obj[6]);
		}

		#endregion
	}
}
