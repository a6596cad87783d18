/*
 * Decodes a list of cleared quests. The outer record keeps its class code in slot 0 and hands the
 * nested array in slot 1 to MsgPackHelper.ParseArrayList, which yields RocClearQuestInfo elements.
 */
using System;

namespace MIRORIA.Net 
{
	public class RocClearQuestList : IMsgPack
	{
		public RocClearQuestList(){}

        // クラス種別
        public int ClassCode { get; protected set; }
        // リスト
        public RocClearQuestInfo[] ClearQuestList { get; protected set; }

		#region IMsgPack
        
		public void Parse( object[] obj )
		{
            ClassCode = Convert.ToInt32( obj[ 0 ] );
            ClearQuestList = MsgPackHelper.ParseArrayList<RocClearQuestInfo>( obj[ 1 ] as object[] );
		}
		
		#endregion
		
	}

    /// <summary>
    /// クエスト中断復帰用のクリアクエストのリスト
    /// </summary>	
    public class RocClearQuestInfo : IMsgPack
    {
        public RocClearQuestInfo() { }
        
        ///<summary>クエストID</summary>
        public int QuestId { get; protected set; }
        
        #region IMsgPack
        
        /// <summary>
        /// This element type has no class code property, so the quest id sits in slot 0; it also
        /// has no case in ServerClassCodeHelper.CreateInstance.
        /// </summary>
        public void Parse(object[] obj)
        {
            QuestId = Convert.ToInt32(obj[0]);
        }
        
        #endregion
        
	}


}
