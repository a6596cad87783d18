/*
 * Holds the gacha listing response: the gachas, the ticket and payment shops, the pickups and the
 * guaranteed-pull rules, each parsed by Parse from its own slot. The lookups are linear scans over
 * those arrays, so Parse must have run first. GetValidGachaList filters the ticket shops against
 * the current server time. GetNextDecide scans the decide rules for the closest guarantee not yet
 * reached.
 */
using System;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	/// <summary>
	/// ガチャ一覧。各ガチャのショップ(チケット/課金)、ピックアップ、確定情報をまとめて持つ
	/// </summary>
	public class RocGachaUnitList : IMsgPack
	{
		public RocGachaUnitList()
		{
		}

		/// <summary>
		/// 課金ショップ情報。無ければnull
		/// </summary>
		public RocPaymentShopInfo GetPaymentShopInfo(int shopItemId)
		{
			// If ids repeat, the first match in array order is returned.
			return Array.Find(PaymentShopList, i => i.ShopItemId == shopItemId);
		}

		/// <summary>
		/// チケットショップ情報。無ければnull
		/// </summary>
		public RocTicketShopInfo GetTicketShopInfo(int shopItemId)
		{
			return Array.Find(TicketShopList, i => i.ShopItemId == shopItemId);
		}

		/// <summary>
		/// 今引けるチケットガチャ(期間内で残り回数がある)
		/// </summary>
		public List<RocTicketShopInfo> GetValidGachaList()
		{
			// The server time is read once, so every entry is judged against the same instant.
			ulong time = ElbeRix.Unity.MCSystem.GetUnixServerTime();
			return new List<RocTicketShopInfo>(Array.FindAll(TicketShopList, i => i.IsValid(time)));
		}

		/// <summary>
		/// 次の確定。buyCount回引いた後で一番近いもの、無ければnull
		/// </summary>
		public RocGachaUnitDecideInfo GetNextDecide(int gachaId, int buyCount)
		{
			RocGachaUnitDecideInfo next = null;
			foreach (RocGachaUnitDecideInfo info in GachaUnitDecideList) {
				// Skips rules for other gachas and rules already passed. A DecideCount equal to
				// buyCount counts as passed, because that draw has already been made.
				if (info.GachaId != gachaId || info.DecideCount <= buyCount) {
					continue;
				}
				// Keeps the smallest remaining DecideCount. Example: with rules at 10 and 30 and
				// buyCount 12, the rule at 10 is skipped and 30 is returned. On a tie the earlier
				// array entry stays.
				if (next == null || info.DecideCount < next.DecideCount) {
					next = info;
				}
			}
			return next;
		}

		public int ClassCode { get; protected set; }
		public RocGachaInfo[] GachaList { get; protected set; }
		public RocTicketShopInfo[] TicketShopList { get; protected set; }
		public RocPaymentShopInfo[] PaymentShopList { get; protected set; }
		public RocGachaUnitPickupInfo[] GachaUnitPickupList { get; protected set; }
		public RocGachaUnitDecideInfo[] GachaUnitDecideList { get; protected set; }

		/// <summary>
		/// Slot 0 is the class code and slots 1 to 5 are nested arrays, each parsed element by
		/// element into its record type.
		/// </summary>
		public void Parse(object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			GachaList = MsgPackHelper.ParseArrayList<RocGachaInfo>(obj[1] as object[]);
			TicketShopList = MsgPackHelper.ParseArrayList<RocTicketShopInfo>(obj[2] as object[]);
			PaymentShopList = MsgPackHelper.ParseArrayList<RocPaymentShopInfo>(obj[3] as object[]);
			GachaUnitPickupList = MsgPackHelper.ParseArrayList<RocGachaUnitPickupInfo>(obj[4] as object[]);
			GachaUnitDecideList = MsgPackHelper.ParseArrayList<RocGachaUnitDecideInfo>(obj[5] as object[]);
		}
	}
}
