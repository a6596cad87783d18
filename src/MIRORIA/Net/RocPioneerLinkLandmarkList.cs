/*
 * Fills itself from a positional object array: slot 0 becomes the class code, and slot 1 goes to
 * MsgPackHelper to build landmark entries.
 */
using System;

namespace MIRORIA.Net
{
	public class RocPioneerLinkLandmarkList : IMsgPack
	{
		public RocPioneerLinkLandmarkList(){}
		public int ClassCode { get; protected set; }
		public RocPioneerLinkLandmarkInfo[] LinkLandmarkList { get; protected set; }
		public void Parse(object[] obj)
		{
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.LinkLandmarkList = MsgPackHelper.ParseArrayList<RocPioneerLinkLandmarkInfo>(obj[1] as object[]);
		}
	}
}
