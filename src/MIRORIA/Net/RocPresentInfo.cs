/*
 * Holds one present entry: state, receive and delete times, sender, comment text, granted item and
 * ten generic values. Parse reads 23 positional values, and three of them are UTF-8 byte arrays.
 * IsReceipt is a client-side flag that Parse does not read. It is set through UpdateFromReceipt,
 * which RocPresentList calls for indices reported as received. IsTimeLimit compares DeleteTime
 * with the server clock.
 */
using System;
using System.Text;

namespace MIRORIA.Net
{
	public class RocPresentInfo : IMsgPack
	{
		/// <summary>
		/// Set only by UpdateFromReceipt and never cleared. A newly parsed object starts as false.
		/// </summary>
		public bool IsReceipt { get; private set; }
		public int ClassCode { get; protected set; }
		public int PresentIndex { get; protected set; }
		public int State { get; protected set; }
		public int GetTime { get; protected set; }
		public int DeleteTime { get; protected set; }
		public int Type { get; protected set; }
		public int TargetPlayerId { get; protected set; }
		public int CommentId { get; protected set; }
		public string CommentTitle { get; protected set; }
		public string CommentText { get; protected set; }
		public int GetItemTemplateId { get; protected set; }
		public int GetItemCount { get; protected set; }
		public string Name { get; protected set; }
		public int Value00 { get; protected set; }
		public int Value01 { get; protected set; }
		public int Value02 { get; protected set; }
		public int Value03 { get; protected set; }
		public int Value04 { get; protected set; }
		public int Value05 { get; protected set; }
		public int Value06 { get; protected set; }
		public int Value07 { get; protected set; }
		public int Value08 { get; protected set; }
		public int Value09 { get; protected set; }

		public RocPresentInfo()
		{
		}

		public bool IsTimeLimit()
		{
			// A DeleteTime of 0 means the present has no deadline.
			if(DeleteTime == 0)
			{
				return false;
			}

			// Expired once the server time reaches DeleteTime. With DeleteTime 1000, a time of
			// 1000 counts as expired and 999 does not.
			if((ulong)DeleteTime > ElbeRix.Unity.MCSystem.GetUnixServerTime())
			{
				return false;
			}
			return true;
		}

		public void UpdateFromReceipt()
		{
			IsReceipt = true;
		}

		public void Parse( object[] obj )
		{
			ClassCode        = System.Convert.ToInt32( obj[0] );
			PresentIndex     = System.Convert.ToInt32( obj[1] );
			State            = System.Convert.ToInt32( obj[2] );
			GetTime          = System.Convert.ToInt32( obj[3] );
			DeleteTime       = System.Convert.ToInt32( obj[4] );
			Type             = System.Convert.ToInt32( obj[5] );
			TargetPlayerId   = System.Convert.ToInt32( obj[6] );
			CommentId        = System.Convert.ToInt32( obj[7] );
			// The element must be a byte array, because "as byte[]" yields null for other types
			// and GetString throws on null.
			CommentTitle     = System.Text.Encoding.UTF8.GetString(obj[8] as byte[]);
			CommentText      = System.Text.Encoding.UTF8.GetString(obj[9] as byte[]);
			GetItemTemplateId= System.Convert.ToInt32( obj[10] );
			GetItemCount     = System.Convert.ToInt32( obj[11] );
			Name             = System.Text.Encoding.UTF8.GetString(obj[12] as byte[]);
			Value00          = System.Convert.ToInt32( obj[13] );
			Value01          = System.Convert.ToInt32( obj[14] );
			Value02          = System.Convert.ToInt32( obj[15] );
			Value03          = System.Convert.ToInt32( obj[16] );
			Value04          = System.Convert.ToInt32( obj[17] );
			Value05          = System.Convert.ToInt32( obj[18] );
			Value06          = System.Convert.ToInt32( obj[19] );
			Value07          = System.Convert.ToInt32( obj[20] );
			Value08          = System.Convert.ToInt32( obj[21] );
			Value09          = System.Convert.ToInt32( obj[22] );
		}
	}
}
