/*
 * One item gain from the server, filled either by Parse from an eight-field message array or by
 * copying from a pioneer evaluation reward. Parse reads by fixed position: class code, index,
 * template id, count, added count, sale count, sale money, then SkillAddCount.
 */
using System;

namespace MIRORIA.Net
{
	/// <summary>
	/// 獲得アイテム。ItemCountは獲得後の所持数、AddItemCountは増えた数、SaleCount/SaleMoneyは
	/// 持ちきれずに売却した数と金額
	/// </summary>
	public class RocAddItemInfo : IMsgPack
	{
		public RocAddItemInfo()
		{
		}

		/// <summary>
		/// 評価報酬から。スキルによる加算は無い
		/// </summary>
		public RocAddItemInfo(RocPioneerEvaluationReward info)
		{
			// ClassCode is not copied on this path either, so it stays 0.
			ItemIndex = info.ItemIndex;
			ItemTemplateId = info.ItemTemplateId;
			ItemCount = info.ItemCount;
			AddItemCount = info.AddItemCount;
			SaleCount = info.SaleCount;
			SaleMoney = info.SaleMoney;
		}

		public int ClassCode { get; protected set; }
		public int ItemIndex { get; protected set; }
		public int ItemTemplateId { get; protected set; }
		public int ItemCount { get; protected set; }
		public int AddItemCount { get; protected set; }
		public int SaleCount { get; protected set; }
		public int SaleMoney { get; protected set; }
		public int SkillAddCount { get; protected set; }

		public void Parse(object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			ItemIndex = Convert.ToInt32(obj[1]);
			ItemTemplateId = Convert.ToInt32(obj[2]);
			ItemCount = Convert.ToInt32(obj[3]);
			AddItemCount = Convert.ToInt32(obj[4]);
			SaleCount = Convert.ToInt32(obj[5]);
			SaleMoney = Convert.ToInt32(obj[6]);
			SkillAddCount = Convert.ToInt32(obj[7]);
		}
	}
}
