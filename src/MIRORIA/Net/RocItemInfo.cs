/*
 * A held item record, filled either by Parse from a four-entry array or copied from an
 * acquired-item or evaluation-reward record, so that reward results can be handled as items. The
 * copy constructors leave ClassCode at zero.
 */
using System;

namespace MIRORIA.Net
{
	/// <summary>
	/// 所持アイテム。ItemCountは所持数(0以下は無くなった)
	/// </summary>
	public class RocItemInfo : IMsgPack
	{
		public RocItemInfo()
		{
		}

		/// <summary>
		/// 獲得したアイテムから
		/// </summary>
		public RocItemInfo(RocAddItemInfo info)
		{
			ItemIndex = info.ItemIndex;
			ItemTemplateId = info.ItemTemplateId;
			ItemCount = info.ItemCount;
		}

		/// <summary>
		/// 評価報酬から
		/// </summary>
		public RocItemInfo(RocPioneerEvaluationReward info)
		{
			ItemIndex = info.ItemIndex;
			ItemTemplateId = info.ItemTemplateId;
			ItemCount = info.ItemCount;
		}

		public int ClassCode { get; protected set; }
		public int ItemIndex { get; protected set; }
		public int ItemTemplateId { get; protected set; }
		public int ItemCount { get; protected set; }

		public void Parse(object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			ItemIndex = Convert.ToInt32(obj[1]);
			ItemTemplateId = Convert.ToInt32(obj[2]);
			ItemCount = Convert.ToInt32(obj[3]);
		}
	}
}
