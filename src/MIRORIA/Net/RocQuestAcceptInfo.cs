/*
 * Reads one quest acceptance record from a positional array of nine values, converting each with
 * Convert.ToInt32 into an int property. The setters are protected, so outside code can only read
 * the values.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocQuestAcceptInfo : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public int QuestIndex { get;protected set; }
		public int QuestId { get;protected set; }
		public int State { get;protected set; }
		public int AcceptTime { get;protected set; }
		public int DeleteTime { get;protected set; }
		public int CancelTime { get;protected set; }
		public int FailureTime { get;protected set; }
		public int ClearTime { get;protected set; }

		#region IMsgPack implementation

		/// <summary>
		/// Indices 0 to 8 map to the properties in declaration order. A shorter array throws
		/// IndexOutOfRangeException.
		/// </summary>
		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			QuestIndex = Convert.ToInt32(obj[1]);
			QuestId = Convert.ToInt32(obj[2]);
			State = Convert.ToInt32(obj[3]);
			AcceptTime = Convert.ToInt32(obj[4]);
			DeleteTime = Convert.ToInt32(obj[5]);
			CancelTime = Convert.ToInt32(obj[6]);
			FailureTime = Convert.ToInt32(obj[7]);
			ClearTime = Convert.ToInt32(obj[8]);
		}

		#endregion
	}
}
