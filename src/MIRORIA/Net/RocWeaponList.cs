/*
 * Holds a class code and, from index 1, an array of RocWeaponInfo records built by
 * MsgPackHelper.ParseArrayList.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocWeaponList : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public RocWeaponInfo[] WeaponList { get;protected set; }
		
		#region IMsgPack implementation
		
		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			WeaponList = MsgPackHelper.ParseArrayList<RocWeaponInfo>(obj[1] as object[]);
		}
		
		#endregion
	}
}
