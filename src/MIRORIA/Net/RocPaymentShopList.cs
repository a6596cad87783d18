/*
 * Carries a payment shop list response: slot 0 is the class code and slot 1 is an array parsed
 * element by element into RocPaymentShopInfo.
 */
using System;

namespace MIRORIA.Net
{
	public class RocPaymentShopList : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public RocPaymentShopInfo[] PaymentShopList { get;protected set; }

		#region IMsgPack implementation

		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			PaymentShopList = MsgPackHelper.ParseArrayList<RocPaymentShopInfo>(obj[1] as object[]);
		}

		#endregion
	}
}
