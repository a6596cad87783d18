/// <summary>
/// Values are given explicitly, so each number stays fixed even if members are reordered.
/// </summary>
public enum MBG_DOCUMENT_TYPE {
	/// <summary>
	/// 法的事項
	/// </summary>
	MBG_LEGAL = 0,
	/// <summary>
	/// 利用規約HTML
	/// </summary>
	MBG_AGREEMENT = 1,
	/// <summary>
	/// 連絡先
	/// </summary>
	MBG_CONTACT = 2,
	/// <summary>
	/// 利用規約(specs_lite.html)
	/// </summary>
	MBG_TOS_LITE = 3,
	/// <summary>
	/// 利用規約(agreement_lite.html)
	/// </summary>
	MBG_AGREEMENT_LITE = 4,
	/// <summary>
	/// 認証画面表示(sms_verification.html)
	/// </summary>
	MBG_SMS_VERIFICATION = 5,
}
