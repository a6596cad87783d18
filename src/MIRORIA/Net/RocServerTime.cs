/*
 * Reads a class code and a single int ServerTime from the first two array elements.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocServerTime : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public int ServerTime { get;protected set; }

		#region IMsgPack implementation

		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			ServerTime = Convert.ToInt32(obj[1]);
		}

		#endregion
	}
}
