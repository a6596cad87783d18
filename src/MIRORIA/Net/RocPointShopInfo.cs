/*
 * Holds one point-shop entry that Parse reads from a positional object array, taking each slot in
 * a fixed order into one property. Slots 19 to 21 are UTF-8 byte arrays decoded to text, and every
 * other slot is converted to int.
 */
using System;
using System.Text;

namespace MIRORIA.Net
{
	public class RocPointShopInfo : IMsgPack
	{
		public RocPointShopInfo(){}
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
		public int Point { get; protected set; }
		public int FirstPoint { get; protected set; }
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
		/// Needs at least 26 slots, indices 0 to 25; a shorter array throws
		/// IndexOutOfRangeException partway through, leaving the earlier properties already set.
		/// Convert.ToInt32 takes any boxed numeric type, so narrower or unsigned wire values work,
		/// but a value above Int32.MaxValue throws OverflowException.
		/// </summary>
		public void Parse(object[] obj)
		{
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.ShopItemId = Convert.ToInt32(obj[1]);
			// Slots 2 to 7 hold three template id and count pairs, and slots 8 to 11 hold two
			// more, each id directly followed by its count.
			this.GetItemTemplateId00 = Convert.ToInt32(obj[2]);
			this.GetItemCount00 = Convert.ToInt32(obj[3]);
			this.GetItemTemplateId01 = Convert.ToInt32(obj[4]);
			this.GetItemCount01 = Convert.ToInt32(obj[5]);
			this.GetItemTemplateId02 = Convert.ToInt32(obj[6]);
			this.GetItemCount02 = Convert.ToInt32(obj[7]);
			this.GainItemTemplateId00 = Convert.ToInt32(obj[8]);
			this.GainItemCount00 = Convert.ToInt32(obj[9]);
			this.GainItemTemplateId01 = Convert.ToInt32(obj[10]);
			this.GainItemCount01 = Convert.ToInt32(obj[11]);
			this.Point = Convert.ToInt32(obj[12]);
			this.FirstPoint = Convert.ToInt32(obj[13]);
			this.NewEndDate = Convert.ToInt32(obj[14]);
			this.SaleFlag = Convert.ToInt32(obj[15]);
			this.StartDate = Convert.ToInt32(obj[16]);
			this.EndDate = Convert.ToInt32(obj[17]);
			this.ViewPriority = Convert.ToInt32(obj[18]);
			// If this slot is not a byte array, the as cast yields null and GetString throws
			// ArgumentNullException.
			this.Title = Encoding.UTF8.GetString(obj[19] as byte[]);
			this.Message = Encoding.UTF8.GetString(obj[20] as byte[]);
			this.Message2 = Encoding.UTF8.GetString(obj[21] as byte[]);
			this.RestCount = Convert.ToInt32(obj[22]);
			this.BuyCount = Convert.ToInt32(obj[23]);
			this.FirstCount = Convert.ToInt32(obj[24]);
			this.LimitLevel = Convert.ToInt32(obj[25]);
		}
	}
}
