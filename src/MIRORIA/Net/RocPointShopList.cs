/*
 * Fills a point-shop list from a positional array: slot 0 is the class code, and slot 1 becomes
 * RocPointShopInfo entries via MsgPackHelper.
 */
using System;

namespace MIRORIA.Net
{
	public class RocPointShopList : IMsgPack
	{
		public RocPointShopList(){}
		public int ClassCode { get; protected set; }
		public RocPointShopInfo[] PointShopList { get; protected set; }
		public void Parse(object[] obj)
		{
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.PointShopList = MsgPackHelper.ParseArrayList<RocPointShopInfo>(obj[1] as object[]);
		}
	}
}
