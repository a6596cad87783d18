/*
 * Holds a class code and the ticket shop catalog found at index 1, parsed into RocTicketShopInfo
 * records.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocTicketShopList : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public RocTicketShopInfo[] TicketShopList { get;protected set; }

		#region IMsgPack implementation

		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			TicketShopList = MsgPackHelper.ParseArrayList<RocTicketShopInfo>(obj[1] as object[]);
		}

		#endregion
	}
}
