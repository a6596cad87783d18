/*
 * Holds one link-landmark record from the server, its template row, and up to five landmarks that
 * the template lists for drawing, each with a draw count and a first-only flag.
 */
using System;
using System.Collections.Generic;
using MIRORIA.Net;

namespace MIRORIA
{
	public class LinkLandmarkInfo
	{
		public LinkLandmarkInfo( RocPioneerLinkLandmarkInfo info )
		{
			this.Ro = info;
			this.Template = Array.Find(
				MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_link_landmark_info>().items, p =>
				                p.link_landmark_id == this.Ro.LinkLandmarkId
				               );
			// Slots 0 to 4 are read in order, and a landmark id of 0 marks an empty slot, so the
			// list keeps template order with no gaps.
			this.drawLandmarks = new List<DrawLandmark>();
			if( Template.landmark_id0 != 0 ) {
				this.drawLandmarks.Add( new DrawLandmark( Template.landmark_id0, Template.draw_count0, Template.first_flag0 ) );
			}
			if( Template.landmark_id1 != 0 ) {
				this.drawLandmarks.Add( new DrawLandmark( Template.landmark_id1, Template.draw_count1, Template.first_flag1 ) );
			}
			if( Template.landmark_id2 != 0 ) {
				this.drawLandmarks.Add( new DrawLandmark( Template.landmark_id2, Template.draw_count2, Template.first_flag2 ) );
			}
			if( Template.landmark_id3 != 0 ) {
				this.drawLandmarks.Add( new DrawLandmark( Template.landmark_id3, Template.draw_count3, Template.first_flag3 ) );
			}
			if( Template.landmark_id4 != 0 ) {
				this.drawLandmarks.Add( new DrawLandmark( Template.landmark_id4, Template.draw_count4, Template.first_flag4 ) );
			}

		}

		public RocPioneerLinkLandmarkInfo Ro { get; private set; }
		public Tm_pioneer_link_landmark_info_list Template { get; private set; }

		public DrawLandmark[] GetDrawLandmark( bool bIgnoreFirst )
		{
			// With bIgnoreFirst false, every entry is returned. With true, entries flagged as
			// first are left out. A new array is built on each call.
			return drawLandmarks.FindAll( p =>
			              !bIgnoreFirst || ( bIgnoreFirst && !p.IsFirst )
			             ).ToArray();
		}

		public class DrawLandmark
		{
			public DrawLandmark( int landmarkId, int drawCount, int firstFlag )
			{
				LandmarkId = landmarkId;
				DrawCount = drawCount;
				// Any non-zero first_flag counts as set.
				IsFirst = firstFlag != 0;
			}
			public int LandmarkId { get; private set; }
			public int DrawCount { get; private set; }
			public bool IsFirst { get; private set; }
		}

		private List<DrawLandmark> drawLandmarks;
	}
}
