/*
 * Reads one weapon record of four integers: class code, index, id and count. It is the element
 * type for every weapon list parsed here.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocWeaponInfo : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public int WeaponIndex { get;protected set; }
		public int WeaponId { get;protected set; }
		public int WeaponCount { get;protected set; }

		#region IMsgPack implementation

		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			WeaponIndex = Convert.ToInt32(obj[1]);
			WeaponId = Convert.ToInt32(obj[2]);
			WeaponCount = Convert.ToInt32(obj[3]);
		}

		#endregion
	}
}
