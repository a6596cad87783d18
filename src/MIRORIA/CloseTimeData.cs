/*
 * Holds two server-supplied close times, one for payments and one for the whole app, as Unix
 * seconds in an int array indexed by CloseTimeID. Update copies them from a RocCloseTimeInfo. The
 * Is...Close properties compare them with the server clock, and the ...Text properties format them
 * as localized date messages. Pack and Unpack move the array to and from the save data.
 */
using System;
using MIRORIA.Net;
using ElbeRix.Unity;

namespace MIRORIA{
	// 課金とアプリ終時期の保存用クラス
	public class CloseTimeData : IMsgPackSerializable {
		public enum CloseTimeID{
			PaymentCloseTime, // 課金停止
			ApplicationCloseTime, // アプリケーション停止
		}


		// indexはEnum順
		private int[] m_list;
		public CloseTimeData(){
			// The array length follows the number of enum members, so a new CloseTimeID gets its
			// own slot.
			m_list = new int[Enum.GetNames (typeof(CloseTimeID)).Length];

		}

		public ulong PaymentCloseTime {
			get {
				return ((ulong)m_list [(int)CloseTimeID.PaymentCloseTime]);
			}
		}

		public ulong ApplicationCloseTime {
			get {
				return ((ulong)m_list [(int)CloseTimeID.ApplicationCloseTime]);
			}
		}

		// 課金閉鎖時間
		public bool IsPaymentClose 
		{
			get
			{
				// Zero means no close time is set, so this returns false. Otherwise it reports
				// closed once server time reaches the stored value, e.g. a stored 1000 and a
				// server time of 1000 give true.
				if (PaymentCloseTime == 0) {
					return false;
				}

				// 現在時間より前だったら
				return MCSystem.GetUnixServerTime () >= PaymentCloseTime;
			}
		}

		// アプリケーション閉鎖時間
		public bool IsApplicationClose 
		{
			get
			{
				if (ApplicationCloseTime == 0) {
					return false;
				}

				// 現在時間より前だったら
				return MCSystem.GetUnixServerTime () >= ApplicationCloseTime;
			}
		}

		// 課金閉鎖時間テキスト
		public string PaymentCloseText 
		{
			get
			{
				// The date is written as year, month and day with Japanese unit characters, then
				// inserted into the localized message template.
				DateTime dt = MCSystem.GetLocalizedDateTime (MIRORIAApp.LocalData.CloseTimeData.PaymentCloseTime);
				return string.Format(Localization.Localize("SYSTEM_ERROR_PAYMENT_CLOSE"),
					dt.ToString("yyyy年MM月dd日"));

			}
		}

		// アプリケーション閉鎖時間テキスト
		public string ApplicationCloseText 
		{
			get
			{
				DateTime dt = MCSystem.GetLocalizedDateTime (MIRORIAApp.LocalData.CloseTimeData.ApplicationCloseTime);
				return string.Format(Localization.Localize("SYSTEM_ERROR_APPLICATION_CLOSE"),
					dt.ToString("yyyy年MM月dd日"));
			}
		}

		// 閉鎖時間の更新
		public void Update(RocCloseTimeInfo ro) {
			m_list [(int)CloseTimeID.PaymentCloseTime] = ro.PaymentCloseTime;
			m_list [(int)CloseTimeID.ApplicationCloseTime] = ro.ApplicationCloseTime;
		}

		// encord
		public object[] Pack ()
		{
			return new object[]{ m_list };
		}

		// Decord
		public void Unpack (object[] list)
		{
			object[] vs = list [0] as object[];
			// 取得してきた情報があったらそれを、なかったら0を。
			int i = 0;
			for (; i < vs.Length; i++) {
				// Saved values are copied in enum order and converted to int from whatever numeric
				// type the unpacker returns.
				m_list [i] = ((int)Convert.ChangeType (vs [i], typeof(int)));
			}

			// 要素数を超えていた場合は0を格納
			for (; i < m_list.Length; i++) {
				// Slots missing from the saved data are reset to zero, which means no close time.
				m_list [i] = 0;
			}
		}



	}
}
