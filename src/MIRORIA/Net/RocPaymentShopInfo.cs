/*
 * One paid shop product, parsed positionally by Parse, with integers converted and the three text
 * fields decoded from UTF-8 bytes. NowPrice, IsDate and IsNew derive the display state.
 * IsFirstPrice compares purchases made against the first-price allowance. The date checks compare
 * the stored Unix times with the server clock on every call. All values are read-only outside the
 * class and its subclasses.
 */
using System;
using System.Text;

namespace MIRORIA.Net
{
	/// <summary>
	/// 課金ショップの商品。RocTicketShopInfoのチケットの代わりに課金額(Payment)を持つ
	/// </summary>
	public class RocPaymentShopInfo : IMsgPack
	{
		public RocPaymentShopInfo()
		{
		}

		/// <summary>
		/// Charges FirstPayment while the first-price allowance lasts, then Payment.
		/// </summary>
		public int          NowPrice {get{ return IsFirstPrice() ? FirstPayment : Payment; }}
		public bool  IsFirstPrice()
		{
			// A FirstCount of zero means there is no first-price offer, so the full Payment
			// applies even to the first purchase.
			if( FirstCount == 0 ) return false;
			// Example: with FirstCount 1 and BuyCount 0 this is true and FirstPayment is charged.
			// After one purchase BuyCount is 1, so it is false and Payment applies.
			return BuyCount < FirstCount;
		}
		/// <summary>
		/// A zero StartDate or EndDate means no bound on that side.
		/// </summary>
		public bool  IsDate()
		{
			// The int dates are cast to ulong for the comparison. StartDate equal to the current
			// time already counts as in period.
			if( StartDate != 0 && (ulong)StartDate > ElbeRix.Unity.MCSystem.GetUnixServerTime() ) return false;
			// EndDate equal to the current time still counts as in period, so both bounds are
			// inclusive. Each check queries the server time separately.
			if( EndDate != 0 && (ulong)EndDate < ElbeRix.Unity.MCSystem.GetUnixServerTime() ) return false;
			return true;
		}
		/// <summary>
		/// New until NewEndDate.
		/// </summary>
		public bool  IsNew()
		{
			// A zero NewEndDate is never new, since no ulong time is below zero.
			return (ulong)NewEndDate > ElbeRix.Unity.MCSystem.GetUnixServerTime();
		}

		public int ClassCode { get; protected set; }
		public int ShopItemId { get; protected set; }
		public int GetItemTemplateId00 { get; protected set; }
		public int GetItemCount00 { get; protected set; }
		public int GetItemTemplateId01 { get; protected set; }
		public int GetItemCount01 { get; protected set; }
		public int GetItemTemplateId02 { get; protected set; }
		public int GetItemCount02 { get; protected set; }
		public int GainItemTemplateId00 { get; protected set; }
		public int GainItemCount00 { get; protected set; }
		public int GainItemTemplateId01 { get; protected set; }
		public int GainItemCount01 { get; protected set; }
		public int Payment { get; protected set; }
		public int FirstPayment { get; protected set; }
		public int NewEndDate { get; protected set; }
		public int SaleFlag { get; protected set; }
		public int StartDate { get; protected set; }
		public int EndDate { get; protected set; }
		public int ViewPriority { get; protected set; }
		public string Title { get; protected set; }
		public string Message { get; protected set; }
		public string Message2 { get; protected set; }
		public int RestCount { get; protected set; }
		public int BuyCount { get; protected set; }
		public int FirstCount { get; protected set; }
		public int LimitLevel { get; protected set; }
		/// <summary>
		/// Positional, 26 entries, in the order of RocPriceShopInfo and RocPointShopInfo.
		/// </summary>
		public void Parse(object[] obj)
		{
			ClassCode = System.Convert.ToInt32(obj[0]);
			ShopItemId = System.Convert.ToInt32(obj[1]);
			GetItemTemplateId00 = System.Convert.ToInt32(obj[2]);
			GetItemCount00 = System.Convert.ToInt32(obj[3]);
			GetItemTemplateId01 = System.Convert.ToInt32(obj[4]);
			GetItemCount01 = System.Convert.ToInt32(obj[5]);
			GetItemTemplateId02 = System.Convert.ToInt32(obj[6]);
			GetItemCount02 = System.Convert.ToInt32(obj[7]);
			GainItemTemplateId00 = System.Convert.ToInt32(obj[8]);
			GainItemCount00 = System.Convert.ToInt32(obj[9]);
			GainItemTemplateId01 = System.Convert.ToInt32(obj[10]);
			GainItemCount01 = System.Convert.ToInt32(obj[11]);
			Payment = System.Convert.ToInt32(obj[12]);
			FirstPayment = System.Convert.ToInt32(obj[13]);
			NewEndDate = System.Convert.ToInt32(obj[14]);
			SaleFlag = System.Convert.ToInt32(obj[15]);
			StartDate = System.Convert.ToInt32(obj[16]);
			EndDate = System.Convert.ToInt32(obj[17]);
			ViewPriority = System.Convert.ToInt32(obj[18]);
			// The text slots arrive as raw byte arrays. If a slot holds anything else, the as cast
			// yields null and GetString throws ArgumentNullException.
			Title = Encoding.UTF8.GetString(obj[19] as byte[]);
			Message = Encoding.UTF8.GetString(obj[20] as byte[]);
			Message2 = Encoding.UTF8.GetString(obj[21] as byte[]);
			RestCount = System.Convert.ToInt32(obj[22]);
			BuyCount = System.Convert.ToInt32(obj[23]);
			FirstCount = System.Convert.ToInt32(obj[24]);
			LimitLevel = System.Convert.ToInt32(obj[25]);
		}
	}
}
