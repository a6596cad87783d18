/*
 * Holds a class code and the stream news entries found at index 1, each parsed into a
 * RocStreamNewsInfo record.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocStreamNewsList : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public RocStreamNewsInfo[] StreamNewsList { get;protected set; }

		#region IMsgPack implementation

		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			StreamNewsList = MsgPackHelper.ParseArrayList<RocStreamNewsInfo>(obj[1] as object[]);
		}

		#endregion
	}
}
