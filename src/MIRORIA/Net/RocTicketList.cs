/*
 * Pairs a class code with ticket records parsed from index 1, each built as a RocTicketInfo by
 * MsgPackHelper.ParseArrayList.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocTicketList : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public RocTicketInfo[] TicketList { get;protected set; }

		#region IMsgPack implementation

		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			this.TicketList = MsgPackHelper.ParseArrayList<RocTicketInfo>(obj[1] as object[]);
		}

		#endregion
	}
}
