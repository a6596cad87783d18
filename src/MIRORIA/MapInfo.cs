/*
 * Gathers what is known about one map: the server map record with its map and world templates, its
 * landmarks and link landmarks, and server totals of collected items. MapList fills these pieces
 * separately and in any order. From the template tables it also builds, once, the set of items
 * each chapter of the map can yield, keyed by landmark. The map's own chapters use the map
 * template id as their landmark key.
 */
using System;
using System.Collections.Generic;
using MIRORIA.Net;

namespace MIRORIA
{
	public class MapInfo
	{
		public MapInfo()
		{
		}

		public RocPioneerMapInfo Ro { get ; private set; }
		public LandmarkInfo[] Landmarks { get; private set; }
		public LinkLandmarkInfo[] LinkLandmarks { get; private set; }
		
		/// <summary>
		/// Assigned directly by MapList and read by IsClearMapTotal. It is null until the server
		/// totals arrive.
		/// </summary>
		public RocPioneerMapTotalInfo[] TotalInfo { get; set; }
		public MapTotal[] TotalInfoAll { get; private set; }

		public Tm_pioneer_map_info_list Template { get; private set; }
		public Tm_pioneer_world_info_list WorldInfo { get; private set; }

		public void SetMapInfo( RocPioneerMapInfo info )
		{
			this.Ro = info;
			this.WorldInfo = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_world_info>().GetByMapTemplateId( this.Ro.MapTemplateId );
			this.Template = Array.Find<Tm_pioneer_map_info_list>(
				MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_map_info>().items, p =>
				              p.map_template_id == this.Ro.MapTemplateId
				             );
		}
		public void SetLandmarks( RocPioneerLandmarksInfo[] infos )
		{
			// Replaces the whole array, so earlier LandmarkInfo objects and their cached division
			// data are dropped.
			Landmarks = new LandmarkInfo[infos.Length];
			for( int i = 0; i < infos.Length; i ++ ) {
				Landmarks[i] = new LandmarkInfo( infos[i] );
			}
		}
		public void SetLinkLandmarks( RocPioneerLinkLandmarkInfo[] infos )
		{
			LinkLandmarks = new LinkLandmarkInfo[infos.Length];
			for( int i = 0; i < infos.Length; i ++ ) {
				LinkLandmarks[i] = new LinkLandmarkInfo( infos[i] );
			}
		}

		/// <summary>
		/// Matches on Ro.LandmarkIndex, not LandmarkId. Returns null when no landmarks are set or
		/// none matches.
		/// </summary>
		public LandmarkInfo GetLandmark( int landmark_index )
		{
			if( Landmarks == null ) {
				return null;
			}
			foreach( LandmarkInfo info in Landmarks ) {
				if( info.Ro.LandmarkIndex == landmark_index ) {
					return info;
				}
			}
			return null;
		}

		/// <summary>
		/// 全収集物か
		/// </summary>
		public bool IsClearMapTotal( int landmark_id, int item_template_id )
		{
			// Only the first entry matching both landmark and item is consulted. It counts as
			// collected when its GetCount is above 0.
			if( TotalInfo == null ) {
				return false;
			}
			foreach( RocPioneerMapTotalInfo info in TotalInfo ) {
				if( info.LandmarkId != landmark_id ) {
					continue;
				}
				if( info.GetId != item_template_id ) {
					continue;
				}
				return info.GetCount > 0;
			}
			return false;
		}

		public MapTotal[] GetMapTotal( int landmark_id )
		{
			// Builds TotalInfoAll on first use. While Ro is unset it stays null, and this returns
			// an empty array.
			CalcTotalAll();
			if( TotalInfoAll == null ) {
				return new MapTotal[0];
			}
			
			return Array.FindAll<MapTotal>( TotalInfoAll, p =>
			                p.LandmarkId == landmark_id
			               );
		}

		public void CalcTotalAll()
		{
			// The result is cached for the life of this object, so landmarks set after the first
			// build do not change it.
			if( TotalInfoAll != null ) {
				return;
			}
			if( this.Ro == null ) {
				return;
			}

			var l = new List<MapTotal>();
			int mapTemplateId = this.Ro.MapTemplateId;

			var chapter = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_map_chapter>();
			foreach( var chapter_tm in chapter.items ) {
				if( chapter_tm.map_template_id != this.Ro.MapTemplateId ) {
					continue;
				}
				// Chapters with a zero or negative rate, or tied to a division time, are left out.
				if( chapter_tm.chapter_rate <= 0 ) {
					continue;
				}
				if( chapter_tm.division_time_id != 0 ) {
					continue;
				}
				// First adds the chapter's enemy id as an item under the map id, then everything
				// reachable from the chapter's rewards and choices.
				AddTotal( l, mapTemplateId, chapter_tm.enemy_id, 1 );
				AddTotalChapter( chapter_tm.chapter_id, l, mapTemplateId, true );
			}

			var lm_chapter = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_map_landmark_chapter>();
			foreach( var lm_tm in lm_chapter.items ) {
				if( lm_tm.map_template_id != this.Ro.MapTemplateId ) {
					continue;
				}
				if( lm_tm.chapter_rate <= 0 ) {
					continue;
				}
				// Landmark chapters count only for landmarks this map has already received.
				if( Landmarks == null ) {
					continue;
				}

				var landmark = Array.Find<LandmarkInfo>( Landmarks, p =>
				                              p.Ro.LandmarkId == lm_tm.landmark_id );
				if( landmark == null ) {
					continue;
				}
				if( landmark.Template == null ) {
					continue;
				}
				AddTotal( l, lm_tm.landmark_id, landmark.Template.enemy_id, 1 );
				AddTotalChapter( lm_tm.chapter_id, l, lm_tm.landmark_id, true );
			}
			
			TotalInfoAll = l.ToArray();
		}

		private void AddTotalChapter( int chapter_id, List<MapTotal> totals, int landmark_id, bool bCheckSelect = true )
		{
			var tmChapter = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_chapter>();
			// Scans every category because chapter_id is not the dictionary key, so a chapter id
			// found in several categories contributes from each.
			foreach( int category_id in tmChapter.Items.Keys ) {
				foreach( Tm_pioneer_chapter_list item in tmChapter.Items[category_id] ) {
					if( item.chapter_id != chapter_id ) {
						continue;
					}
					if( item.pioneer_reward_id > 0 ) {
						AddTotalReward( item.pioneer_reward_id, totals, landmark_id );
					}
					// Choice answers lead to further chapters, which are followed with
					// bCheckSelect false, so the recursion stops after one level of choices.
					if( bCheckSelect && item.pioneer_select_id > 0 ) {
						AddTotalSelect( item.pioneer_select_id, totals, landmark_id );
					}
				}
			}
		}

		private void AddTotalReward( int reward_id, List<MapTotal> totals, int landmark_id )
		{
			var tmReward = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_reward>();
			foreach( var item in tmReward.items ) {
				if( item.pioneer_reward_id != reward_id ) {
					continue;
				}
				
				// All five item slots of the reward row are passed on.
				AddTotal( totals, landmark_id, item.gain_item_template_id_0, item.gain_item_count_0 );
				AddTotal( totals, landmark_id, item.gain_item_template_id_1, item.gain_item_count_1 );
				AddTotal( totals, landmark_id, item.gain_item_template_id_2, item.gain_item_count_2 );
				AddTotal( totals, landmark_id, item.gain_item_template_id_3, item.gain_item_count_3 );
				AddTotal( totals, landmark_id, item.gain_item_template_id_4, item.gain_item_count_4 );
			}
		}

		private void AddTotalSelect( int select_id, List<MapTotal> totals, int landmark_id )
		{
			var tmSelect = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_select>();
			foreach( var item in tmSelect.items ) {
				if( item.pioneer_select_id != select_id ) {
					continue;
				}

				if( item.ans_a_chapter_id > 0 ) {
					AddTotalChapter( item.ans_a_chapter_id, totals, landmark_id, false );
				}
				if( item.ans_b_chapter_id > 0 ) {
					AddTotalChapter( item.ans_b_chapter_id, totals, landmark_id, false );
				}
				if( item.ans_c_chapter_id > 0 ) {
					AddTotalChapter( item.ans_c_chapter_id, totals, landmark_id, false );
				}
				if( item.ans_d_chapter_id > 0 ) {
					AddTotalChapter( item.ans_d_chapter_id, totals, landmark_id, false );
				}
			}
		}

		/// <summary>
		/// Adds a (landmark, item) pair only if it is absent, and item_count is not stored.
		/// Example: the same item rewarded by two chapters of landmark 7 yields a single entry.
		/// </summary>
		private void AddTotal( List<MapTotal> totals, int landmark_id, int item_id, int item_count )
		{
			MapTotal event_quest = GetContainsTotal( totals, landmark_id, item_id );
			if( event_quest != null ) {
				return;
			}

			totals.Add( new MapTotal( this.Ro.MapTemplateId, landmark_id, item_id ) );
		}

		private MapTotal GetContainsTotal( List<MapTotal> total, int landmark_id, int item_template_id )
		{
			foreach( MapTotal data in total ) {
				if( data.LandmarkId != landmark_id ) {
					continue;
				}
				if( data.ItemTemplateId != item_template_id ) {
					continue;
				}
				return data;
			}
			return null;
		}
	}

	public class MapTotal
	{
		public MapTotal( int map_id, int landmark_id, int item_id )
		{
			this.MapTemplateId = map_id;
			this.LandmarkId = landmark_id;
			this.ItemTemplateId = item_id;
		}
		public int MapTemplateId { get; private set; }
		public int LandmarkId { get; private set; }
		public int ItemTemplateId { get; private set; }
	}
}
