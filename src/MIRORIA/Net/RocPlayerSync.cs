/*
 * Holds the player's money, food, capacity limits and food regeneration settings. Parse fills the
 * full snapshot, and the UpdateFrom and Set overloads merge parts of other server responses into
 * it. FoodNow and FoodFullRecoveryTime work out regenerated food from HealingFoodTime,
 * FoodHealingTime and FoodHealingCount together with the server clock. This means that whenever
 * Food changes, HealingFoodTime has to be reset with it.
 */
using ElbeRix.Unity;
using UnityEngine;
namespace MIRORIA.Net
{
	public class RocPlayerSync : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public int Money { get; protected set; }
		public int Food { get; protected set; }
		public int FoodMax { get; protected set; }
		public int HealingFoodTime { get; protected set; }
		public int TutorialCount { get; protected set; }
		public int FriendMax { get; protected set; }
		public int UnitMax { get; protected set; }
		public int ItemMax { get; protected set; }
		public int FoodItemMax { get; protected set; }
		public int WeaponMax { get; protected set; }
		public int ReturnDate { get; protected set; }
		public int BeginnerDate { get; protected set; }
		public int FoodHealingCount { get; protected set; }
		public int FoodHealingTime { get; protected set; }

		public int FoodNow
		{
			get {
				// The cast to int applies to the elapsed seconds before dividing, so only whole
				// periods count. With 700 seconds elapsed, FoodHealingTime 300 and
				// FoodHealingCount 1, the result is 2. A FoodHealingTime of 0 throws
				// DivideByZeroException.
				int value = (int)((long)MCSystem.GetUnixServerTime() - HealingFoodTime) / FoodHealingTime * FoodHealingCount;
				return Mathf.Clamp(Food + value, 0, FoodMax);
			}
		}

		public ulong FoodFullRecoveryTime {
			get {
				// Rounds the missing food up to whole periods. With FoodMax 100, Food 95, count 2
				// and period 300, (5 + 1) / 2 gives 3 periods, or 900 seconds after
				// HealingFoodTime.
				ulong sec = (ulong)((FoodMax - Food + FoodHealingCount - 1) / FoodHealingCount * FoodHealingTime);
				return (ulong)HealingFoodTime + sec;
			}
		}

		public bool IsFoodFullRecovery {
			get { return FoodNow >= FoodMax; }
		}

		public RocPlayerSync()
		{
		}

		/// <summary>
		/// Money and food are applied first and the max list last. If the max list carries the
		/// food-cap entry, it overwrites the FoodMax just set by SetFoodInfo.
		/// </summary>
		public void UpdateFrom(RocPresentGain ro)
		{
			SetMoneyInfo(ro.MoneyInfo);
			SetFoodInfo(ro.FoodInfo);
			UpdateFrom(ro.MaxList);
		}

		public void UpdateFrom(RocTutorialStep ro)
		{
			SetMoneyInfo(ro.MoneyInfo);
			UpdateFrom(ro.MaxList);
		}

		public void UpdateFrom(RocBridafenPaymentEnd ro)
		{
			SetMoneyInfo(ro.MoneyInfo);
			UpdateFrom(ro.MaxList);
		}


		public void UpdateFrom(RocMaxInfo[] list)
		{
			foreach(RocMaxInfo max in list)
			{
				UpdateFrom(max);
			}
		}

		public void UpdateFrom(RocMaxInfo ro)
		{
			switch(ro.TemplateId)
			{
				// Only these three template ids are applied, and any other entry in the max list
				// is ignored.
				case 0xF00003: { UnitMax = ro.TotalCount; break; }
				case 0xF00006: { FoodMax = ro.TotalCount; break; }
				case 0xF00007: { FoodItemMax = ro.TotalCount; break; }
			}
		}

		/// <summary>
		/// When several entries are given, the last non-null one sets Money. Null elements are
		/// skipped, but a null list throws.
		/// </summary>
		public void SetMoneyInfo(RocMoneyInfo[] list)
		{
			foreach(RocMoneyInfo info in list)
			{
				SetMoneyInfo(info);
			}
		}

		public void SetMoneyInfo(RocMoneyInfo info)
		{
			if(info == null)
			{
				return;
			}
			Money = info.TotalMoney;
		}

		public void SetMoneyInfo(RocPioneerEvaluationReward info)
		{
			if(info == null)
			{
				return;
			}
			// Money takes the reward's ItemCount as the new total.
			Money = info.ItemCount;
		}

		public void SetFoodInfo(RocFoodInfo[] list)
		{
			foreach(RocFoodInfo info in list)
			{
				SetFoodInfo(info);
			}
		}

		public void SetFoodInfo(RocFoodInfo info)
		{
			if(info == null)
			{
				return;
			}
			// HealingFoodTime is replaced together with Food, so FoodNow counts regeneration from
			// the new base.
			Food = info.TotalFood;
			FoodMax = info.FoodMax;
			HealingFoodTime = info.HealingFoodTime;
		}

		public void Parse( object[] obj )
		{
			ClassCode            = System.Convert.ToInt32( obj[0] );
			Money                = System.Convert.ToInt32( obj[1] );
			Food                 = System.Convert.ToInt32( obj[2] );
			FoodMax              = System.Convert.ToInt32( obj[3] );
			HealingFoodTime      = System.Convert.ToInt32( obj[4] );
			TutorialCount        = System.Convert.ToInt32( obj[5] );
			FriendMax            = System.Convert.ToInt32( obj[6] );
			UnitMax              = System.Convert.ToInt32( obj[7] );
			ItemMax              = System.Convert.ToInt32( obj[8] );
			FoodItemMax          = System.Convert.ToInt32( obj[9] );
			WeaponMax            = System.Convert.ToInt32( obj[10] );
			ReturnDate          = System.Convert.ToInt32( obj[11] );
			BeginnerDate          = System.Convert.ToInt32( obj[12] );
			FoodHealingCount          = System.Convert.ToInt32( obj[13] );
			FoodHealingTime          = System.Convert.ToInt32( obj[14] );
		}

	}
}
