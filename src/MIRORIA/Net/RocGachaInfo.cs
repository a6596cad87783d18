using UnityEngine;
using System;

namespace MIRORIA.Net
{
	/// <summary>
	/// 20327 ガチャ情報
	/// </summary>
	public class RocGachaInfo : IMsgPack
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RocGachaInfo()
		{
		}
		/// <summary>
		/// 表示期間内かチェックする
		/// </summary>
		/// <returns><c>true</c>, if valid was ised, <c>false</c> otherwise.</returns>
		public bool IsValid()
		{
			// The banner counts as valid if any one of its four shop slots is currently on sale.
			// Checks stop at the first hit, so slot order affects only how many lookups run.
			if (IsDate(ShopItemId00))
			{
				return true;
			}
			if (IsDate(ShopItemId01))
			{
				return true;
			}
			if (IsDate(ShopItemId02))
			{
				return true;
			}
			if (IsDate(ShopItemId03))
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// 期間内チェック
		/// </summary>
		/// <param name="id">ショップ</param>
		private bool IsDate(int id)
		{
			// Zero marks an empty shop slot. It is treated as not on sale without reading the
			// cache.
			if (id == 0)
			{
				return false;
			}
			// Until the gacha unit list is in NetCache, every slot reads as out of period, so
			// IsValid returns false.
			RocGachaUnitList list = NetCache.SharedInstance.Get(ServerClassCode.RocGachaUnitList) as RocGachaUnitList;
			if (list == null)
			{
				return false;
			}
			// The same id is tried as a payment shop first and then as a ticket shop. A match on
			// either one's date check is enough.
			RocPaymentShopInfo payment = list.GetPaymentShopInfo(id);
			if (payment != null && payment.IsDate())
			{
				return true;
			}
			RocTicketShopInfo ticket = list.GetTicketShopInfo(id);
			if (ticket != null && ticket.IsDate())
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// クラスコードの取得
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// ガチャの排出テーブルID
		/// </summary>
		public int GachaLineupId { get; protected set; }

		/// <summary>
		/// LBのアイコンID
		/// </summary>
		public int IconId { get; protected set; }

		/// <summary>
		/// LBのショップID00
		/// </summary>
		public int ShopItemId00 { get; protected set; }

		/// <summary>
		/// LBのショップID01
		/// </summary>
		public int ShopItemId01 { get; protected set; }

		/// <summary>
		/// LBのショップID02
		/// </summary>
		public int ShopItemId02 { get; protected set; }

		/// <summary>
		/// LBのショップID03
		/// </summary>
		public int ShopItemId03 { get; protected set; }

		/// <summary>
		/// LBのタイトル
		/// </summary>
		public string Title { get; protected set; }

		/// <summary>
		/// LBのMessage
		/// </summary>
		public string Message { get; protected set; }
		/// <summary>
		/// MsgPack変換処理
		/// </summary>
		/// <param name="obj">オブジェクト</param>
		public void Parse(object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);

			GachaLineupId = Convert.ToInt32(obj[1]);
			IconId = Convert.ToInt32(obj[2]);
			ShopItemId00 = Convert.ToInt32(obj[3]);
			ShopItemId01 = Convert.ToInt32(obj[4]);
			ShopItemId02 = Convert.ToInt32(obj[5]);
			ShopItemId03 = Convert.ToInt32(obj[6]);
			// The title and message must arrive as UTF-8 byte arrays. Any other type becomes null
			// through "as", and GetString then throws ArgumentNullException.
			Title = System.Text.Encoding.UTF8.GetString(obj[7] as byte[]);
			Message = System.Text.Encoding.UTF8.GetString(obj[8] as byte[]);
		}
	}
}
