/*
 * Reads forest tutorial progress as two ints: the class code in slot 0 and the tutorial count in
 * slot 1.
 */
using System;

namespace MIRORIA.Net 
{
	public class RocForestTutorialStep : IMsgPack
	{
		public RocForestTutorialStep(){}

        // クラス種別
        public int ClassCode { get; protected set; }
        // チュートリアルカウント
        public int TutorialCount { get; protected set; }
		#region IMsgPack
        
		public void Parse( object[] obj )
		{
			ClassCode = Convert.ToInt32( obj[ 0 ] );
            TutorialCount = Convert.ToInt32(obj[1]);
		}
		
		#endregion
		
	}
	
}
