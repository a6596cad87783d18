/*
 * Reads a class code and two strings that arrive as raw byte arrays, decoding each with UTF-8.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocTemporaryCredential : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public string TemporaryCredential { get;protected set; }
		public string OpenId { get;protected set; }

		#region IMsgPack implementation

		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			// A non-byte[] element becomes null through the as cast, and Encoding.GetString throws
			// ArgumentNullException on null.
			TemporaryCredential = System.Text.Encoding.UTF8.GetString(obj[1] as byte[]);
			OpenId = System.Text.Encoding.UTF8.GetString(obj[2] as byte[]);
		}

		#endregion
	}
}
