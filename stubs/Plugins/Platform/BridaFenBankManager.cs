// Stand-in for the platform SDK's bank: the platform-coin balance a shop screen shows, and the
// payment that BridaFenWrapper.callRestBankTransaction asks for. Billing is not rebuilt: the bank
// holds no coins and answers unpaid. Only a test may make it answer paid, through AnswerPaid
// (internal, seen by the test assembly alone).
using System.Runtime.CompilerServices;
using UnityEngine;
using MIRORIA.Net;

[assembly: InternalsVisibleTo("Tests")]

public class BridaFenBankManager : MonoBehaviour
{
	internal static bool AnswerPaid = false;

	public string BalanceText { get; private set; }

	void Awake()
	{
		UpdateBalance();
	}

	public void UpdateBalance()
	{
		BalanceText = "0";
	}

	/// <summary>
	/// Asks the bank to take the payment of the server's order; true when it was paid.
	/// </summary>
	public static bool Pay(int shopItemId, string orderId, string paymentId, RocPaymentShopInfo info)
	{
		Debug.Log("[bank stand-in] order " + orderId + " (payment " + paymentId + ", shop item " + shopItemId
			+ (info != null ? ", " + info.Title + " for " + info.NowPrice : "") + "): " + (AnswerPaid ? "paid" : "not paid"));
		return AnswerPaid;
	}
}
