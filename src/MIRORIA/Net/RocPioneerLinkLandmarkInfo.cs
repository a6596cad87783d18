/*
 * One link landmark on a map, parsed by Parse from four positional entries: class code, map
 * template id, link landmark id, and the landmark where it currently appears.
 */
using System;

namespace MIRORIA.Net
{
	/// <summary>
	/// リンク置き場。AppearLandmarkIdは今そのリンクの出ている置き場
	/// </summary>
	public class RocPioneerLinkLandmarkInfo : IMsgPack
	{
		public RocPioneerLinkLandmarkInfo(){}
		public int ClassCode { get; protected set; }
		public int MapTemplateId { get; protected set; }
		public int LinkLandmarkId { get; protected set; }
		public int AppearLandmarkId { get; protected set; }
		public void Parse(object[] obj)
		{
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.MapTemplateId = Convert.ToInt32(obj[1]);
			this.LinkLandmarkId = Convert.ToInt32(obj[2]);
			this.AppearLandmarkId = Convert.ToInt32(obj[3]);
		}
	}
}
