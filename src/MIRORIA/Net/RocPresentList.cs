/*
 * Holds the player's presents and tracks which have been received. Received indices arrive as a
 * comma-separated string and are matched to entries by PresentIndex.
 */
using System;

namespace MIRORIA.Net
{
	public class RocPresentList : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public RocPresentInfo[] PresentList { get; protected set; }

		public RocPresentList()
		{
		}

		public void UpdateFrom(RocPresentGain ro)
		{
			UpdateFromReceipt(ro.PresentIndex);
		}

		/// <summary>
		/// "3,7" marks presents 3 and 7. Indices with no matching entry are skipped, but an empty
		/// or non-numeric piece, such as one after a trailing comma, makes int.Parse throw.
		/// </summary>
		public void UpdateFromReceipt(string presentIndex)
		{
			var data = presentIndex.Split(',');
			foreach(var rsp in data)
			{
				RocPresentInfo rip = GetDataFromIndex(int.Parse(rsp));
				if(rip != null)
				{
					rip.UpdateFromReceipt();
				}
			}
		}

		public RocPresentInfo GetDataFromIndex(int index)
		{
			// Returns the first entry with that index, or null if none matches.
			RocPresentInfo find = Array.Find( PresentList, delegate( RocPresentInfo item )
			{
				return( item.PresentIndex == index );
			} );
			return find;
		}

		/// <summary>
		/// Counts only the entries not yet marked as received.
		/// </summary>
		public int GetPresentCount()
		{
			int count = 0;
			foreach(RocPresentInfo i in PresentList)
			{
				if(i.IsReceipt)
				{
					continue;
				}
				++count;
			}
			return count;
		}

		public void Parse( object[] obj )
		{
			ClassCode    = System.Convert.ToInt32( obj[0] );
			PresentList  = MsgPackHelper.ParseArrayList<RocPresentInfo>(obj[1] as object[]);
		}
	}
}
