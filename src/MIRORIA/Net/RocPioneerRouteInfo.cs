/*
 * Holds one route point for a team: team number, step and an integer X/Y position, filled either
 * from a server array by Parse or locally by Set.
 */
using System;

namespace MIRORIA.Net
{
	public class RocPioneerRouteInfo : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public int TeamNumber { get; protected set; }
		public int Step { get; protected set; }
		public int VectorX { get; protected set; }
		public int VectorY { get; protected set; }

		public RocPioneerRouteInfo()
		{
		}

		/// <summary>
		/// Leaves ClassCode unchanged, so a locally built point keeps 0 there unless Parse ran
		/// before.
		/// </summary>
		public void Set(int team_no, int step, int x, int y)
		{
			TeamNumber = team_no;
			Step = step;
			VectorX = x;
			VectorY = y;
		}

		public void Parse( object[] obj )
		{
			ClassCode    = System.Convert.ToInt32( obj[0] );
			TeamNumber    = System.Convert.ToInt32( obj[1] );
			Step          = System.Convert.ToInt32( obj[2] );
			VectorX          = System.Convert.ToInt32( obj[3] );
			VectorY          = System.Convert.ToInt32( obj[4] );
		}
	}
}
