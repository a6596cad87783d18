/*
 * One forest shop entry plus the player's holding of its item. Parse reads the holding and four
 * shop lists and keeps the first entry of each list. The private Apply overloads then pick the
 * first non-null kind in the order price, ticket, payment, point, record it as ShopType, and copy
 * that entry's fields into the flat properties. The Set overloads refresh the entry from a
 * purchase or payment reply by matching ShopItemId, and replace ItemInfo with the reply's record
 * for the same template.
 */
using System;

namespace MIRORIA.Net 
{
	/// <summary>
	/// 森のショップの商品。ショップの種類(お金/チケット/課金/ポイント)毎の商品情報のうち一つを持ち、
	/// 値段や回数はその商品情報から取る。ItemInfoはその商品のアイテムの所持情報
	/// </summary>
	public class RocForestItemInfo : IMsgPack
	{
		public RocForestItemInfo(){}

        // クラス種別
        public int ClassCode { get; protected set; }
        // 所持情報(持っていなければItemTemplateIdが0)
        public RocItemInfo ItemInfo { get; protected set; }
        // ショップ種別毎の商品情報(一つだけ)
        public RocPriceShopInfo PriceShopInfo { get; protected set; }
        public RocTicketShopInfo TicketShopInfo { get; protected set; }
        public RocPaymentShopInfo PaymentShopInfo { get; protected set; }
        public RocPointShopInfo PointShopInfo { get; protected set; }

        public ForestShopType ShopType { get; protected set; }
        public int ShopItemId { get; protected set; }
        public int ItemTemplateId { get; protected set; }
        // 1回で得る数
        public int ItemCount { get; protected set; }
        // 値段(初回価格はFirstCount回まで)
        public int Point { get; protected set; }
        public int FirstPoint { get; protected set; }
        public int StartDate { get; protected set; }
        public int EndDate { get; protected set; }
        public int ViewPriority { get; protected set; }
        public string Message { get; protected set; }
        public int RestCount { get; protected set; }
        public int BuyCount { get; protected set; }
        public int FirstCount { get; protected set; }
        public int LimitLevel { get; protected set; }

        /// <summary>
        /// Localization keys use the template id as eight lowercase hex digits, e.g. id 255 gives
        /// ITEM_NAME_000000ff.
        /// </summary>
        public string ItemName { get { return Localization.Localize("ITEM_NAME_" + ItemTemplateId.ToString("x8")); } }
        public string ItemDetail { get { return Localization.Localize("ITEM_INFO_" + ItemTemplateId.ToString("x8")); } }
        /// <summary>
        /// Looked up from the master data on every read, by the current ItemTemplateId.
        /// </summary>
        public Tm_item_info_list Template { get { return MIRORIAApp.ItemTemplateManager.Get<Tm_item_info>().Get(ItemTemplateId); } }

		/// <summary>
		/// A zero StartDate or EndDate means no bound on that side.
		/// </summary>
		public bool IsValidDate(ulong time)
		{
			// Bounds are inclusive: with StartDate 100 and EndDate 200, times 100 and 200 pass,
			// while 99 and 201 fail.
			if (StartDate > 0 && time < (ulong)StartDate) return false;
			if (EndDate > 0 && time > (ulong)EndDate) return false;
			return true;
		}

		/// <summary>
		/// 購入結果で更新。同じ商品の情報と、そのアイテムの所持情報を取り込む
		/// </summary>
		public void Set(RocShopBuy ro)
		{
			// Each list is scanned fully, so if several entries match, the last one across the
			// four lists wins; with no match the entry keeps its old values.
			foreach (var info in ro.PriceShopInfo) {
				if (info.ShopItemId == ShopItemId) Apply(info, null, null, null);
			}
			foreach (var info in ro.TicketShopInfo) {
				if (info.ShopItemId == ShopItemId) Apply(null, info, null, null);
			}
			foreach (var info in ro.PaymentShopInfo) {
				if (info.ShopItemId == ShopItemId) Apply(null, null, info, null);
			}
			foreach (var info in ro.PointShopInfo) {
				if (info.ShopItemId == ShopItemId) Apply(null, null, null, info);
			}
			// ItemInfo is replaced only when the reply holds the same template, and ItemTemplateId
			// here is the value after any Apply above.
			SetItemInfo(ro.ItemList);
		}

		public void Set(RocBridafenPaymentEnd ro)
		{
			// Only payment-shop entries come from this reply, so a match switches ShopType to
			// Payment.
			foreach (var info in ro.PaymentShopInfo) {
				if (info.ShopItemId == ShopItemId) Apply(null, null, info, null);
			}
			SetItemInfo(ro.ItemList);
		}

		private void SetItemInfo(RocItemInfo[] items)
		{
			foreach (var item in items) {
				// There is no break, so the last matching record wins.
				if (item.ItemTemplateId == ItemTemplateId) ItemInfo = item;
			}
		}

		/// <summary>
		/// Takes the one given shop entry; the others become null.
		/// </summary>
		private void Apply(RocPriceShopInfo price, RocTicketShopInfo ticket, RocPaymentShopInfo payment, RocPointShopInfo point)
		{
			PriceShopInfo = price;
			TicketShopInfo = ticket;
			PaymentShopInfo = payment;
			PointShopInfo = point;
			// If more than one is passed, the first non-null in this order decides the type and
			// the fields, though every passed one stays stored.
			if (price != null) {
				ShopType = ForestShopType.Price;
				// Each kind maps its own price fields (Price, TicketCount, Payment, Point) onto
				// Point and FirstPoint, so Point holds the price in that kind's currency.
				Apply(price.ShopItemId, price.GetItemTemplateId00, price.GetItemCount00, price.Price, price.FirstPrice, price.StartDate, price.EndDate, price.ViewPriority, price.Message, price.RestCount, price.BuyCount, price.FirstCount, price.LimitLevel);
			}
			else if (ticket != null) {
				ShopType = ForestShopType.Ticket;
				Apply(ticket.ShopItemId, ticket.GetItemTemplateId00, ticket.GetItemCount00, ticket.TicketCount, ticket.FirstTicketCount, ticket.StartDate, ticket.EndDate, ticket.ViewPriority, ticket.Message, ticket.RestCount, ticket.BuyCount, ticket.FirstCount, ticket.LimitLevel);
			}
			else if (payment != null) {
				ShopType = ForestShopType.Payment;
				Apply(payment.ShopItemId, payment.GetItemTemplateId00, payment.GetItemCount00, payment.Payment, payment.FirstPayment, payment.StartDate, payment.EndDate, payment.ViewPriority, payment.Message, payment.RestCount, payment.BuyCount, payment.FirstCount, payment.LimitLevel);
			}
			else if (point != null) {
				ShopType = ForestShopType.Point;
				Apply(point.ShopItemId, point.GetItemTemplateId00, point.GetItemCount00, point.Point, point.FirstPoint, point.StartDate, point.EndDate, point.ViewPriority, point.Message, point.RestCount, point.BuyCount, point.FirstCount, point.LimitLevel);
			}
			else {
				// With no entry, ShopType is None and the flat fields keep their previous values,
				// which after a fresh Parse are the defaults.
				ShopType = ForestShopType.None;
			}
		}

		private void Apply(int shopItemId, int itemTemplateId, int itemCount, int price, int firstPrice, int startDate, int endDate, int viewPriority, string message, int restCount, int buyCount, int firstCount, int limitLevel)
		{
			ShopItemId = shopItemId;
			ItemTemplateId = itemTemplateId;
			ItemCount = itemCount;
			Point = price;
			FirstPoint = firstPrice;
			StartDate = startDate;
			EndDate = endDate;
			ViewPriority = viewPriority;
			Message = message;
			RestCount = restCount;
			BuyCount = buyCount;
			FirstCount = firstCount;
			LimitLevel = limitLevel;
		}

		#region IMsgPack

		/// <summary>
		/// [136, ItemInfo, [price entry], [ticket entry], [payment entry], [point entry]]: ItemInfo is
		/// one RocItemInfo record, and exactly one of the four lists holds the shop entry.
		/// </summary>
		public void Parse( object[] obj )
		{
			ClassCode = Convert.ToInt32( obj[ 0 ] );
            // A fresh RocItemInfo is always created, even for an item not held.
            ItemInfo = new RocItemInfo();
            ItemInfo.Parse(obj[1] as object[]);
            RocPriceShopInfo[] price = MsgPackHelper.ParseArrayList<RocPriceShopInfo>(obj[2] as object[]);
            RocTicketShopInfo[] ticket = MsgPackHelper.ParseArrayList<RocTicketShopInfo>(obj[3] as object[]);
            RocPaymentShopInfo[] payment = MsgPackHelper.ParseArrayList<RocPaymentShopInfo>(obj[4] as object[]);
            RocPointShopInfo[] point = MsgPackHelper.ParseArrayList<RocPointShopInfo>(obj[5] as object[]);
            // Only the first element of each list is used, and an empty list passes null for that
            // kind.
            Apply(price.Length > 0 ? price[0] : null, ticket.Length > 0 ? ticket[0] : null, payment.Length > 0 ? payment[0] : null, point.Length > 0 ? point[0] : null);
		}

		#endregion
	}
}
