/*
 * Reads one ticket record as four integers in fixed order. It is the element type that
 * RocTicketList, RocTutorialStep, RocUnitAcquireSkill and RocShopBuy parse their ticket lists
 * into.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocTicketInfo : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public int TicketIndex { get;protected set; }
		public int TicketId { get;protected set; }
		public int TicketCount { get;protected set; }

		#region IMsgPack implementation

		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			TicketIndex = Convert.ToInt32(obj[1]);
			TicketId = Convert.ToInt32(obj[2]);
			TicketCount = Convert.ToInt32(obj[3]);
		}

		#endregion
	}
}
