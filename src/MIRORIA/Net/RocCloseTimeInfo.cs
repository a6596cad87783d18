/*
 * Carries two cutoff values, one for payment and one for application errors, read as ints from
 * slots 1 and 2 after the class code in slot 0.
 */
using System;

namespace MIRORIA.Net
{
    /// <summary>
    /// 締め時間
    /// </summary>	
    public class RocCloseTimeInfo : IMsgPack
    {
        public RocCloseTimeInfo() { }

        /// <summary>クラス種別</summary>
        public int ClassCode { get; protected set; }
        /// <summary>課金締め時間</summary>
        public int PaymentCloseTime { get; protected set; }
        /// <summary>アプリエラー締め時間</summary>
        public int ApplicationCloseTime { get; protected set; }

        #region IMsgPack

        /// <summary>
        /// A slot value beyond int range throws OverflowException, and a null slot reads as 0.
        /// </summary>
        public void Parse(object[] obj)
        {
            ClassCode = Convert.ToInt32(obj[0]);
            PaymentCloseTime = Convert.ToInt32(obj[1]);
            ApplicationCloseTime = Convert.ToInt32(obj[2]);
        }

        #endregion

    }

}
