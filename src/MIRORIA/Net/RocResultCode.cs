/*
 * Reads four integers from a positional array. Unlike most replies here, index 0 is a result code
 * rather than a class code.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocResultCode : IMsgPack
	{
		public int ResultCode { get;protected set; }
		public int PlayerId { get;protected set; }
		public int TargetPlayerId { get;protected set; }
		public int NewSessionId { get;protected set; }

		#region IMsgPack implementation

		public void Parse (object[] obj)
		{	
			ResultCode = Convert.ToInt32(obj[0]);
			PlayerId = Convert.ToInt32(obj[1]);
			TargetPlayerId = Convert.ToInt32(obj[2]);
			NewSessionId = Convert.ToInt32(obj[3]);
		}

		#endregion
	}
}
