/*
 * Reads nine integers for a single tribe entry, starting with TribeNo at index 0, with no class
 * code element.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocUnitTribeTotalInfo : IMsgPack
	{
		public int TribeNo { get;protected set; }
		public int GetCount { get;protected set; }
		public int SaleCount { get;protected set; }
		public int EvolveCount { get;protected set; }
		public int GetCountCache { get;protected set; }
		public int SaleCountCache { get;protected set; }
		public int EvolveCountCache { get;protected set; }
		public int FirstGetTime { get;protected set; }
		public int NewGetTime { get;protected set; }

		#region IMsgPack implementation

		public void Parse (object[] obj)
		{
			// The counts at 1 to 3 are followed by their Cache counterparts at 4 to 6, in the same
			// get, sale, evolve order. FirstGetTime and NewGetTime come last, at 7 and 8.
			TribeNo = Convert.ToInt32(obj[0]);
			GetCount = Convert.ToInt32(obj[1]);
			SaleCount = Convert.ToInt32(obj[2]);
			EvolveCount = Convert.ToInt32(obj[3]);
			GetCountCache = Convert.ToInt32(obj[4]);
			SaleCountCache = Convert.ToInt32(obj[5]);
			EvolveCountCache = Convert.ToInt32(obj[6]);
			FirstGetTime = Convert.ToInt32(obj[7]);
			NewGetTime = Convert.ToInt32(obj[8]);
		}

		#endregion
	}
}
