/*
 * Wraps one landmark record from the server with the template rows it refers to, and answers when
 * the landmark is open. The constructor resolves the landmark, point and optional enemy templates
 * once. The opening-time rows are resolved on the first time query and then cached. Opening times
 * exist only for draw_type 5. Each time query walks the same four division slots and skips any
 * slot whose required map's main quest is not cleared.
 */
using System;
using System.Collections.Generic;
using MIRORIA.Net;
using ElbeRix.Unity;

namespace MIRORIA
{
	public class LandmarkInfo
	{
		public LandmarkInfo( RocPioneerLandmarksInfo info )
		{
			this.Ro = info;
			this.Template = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_landmark_info>().Get( this.Ro.LandmarkId );
			this.PointTemplate = Array.Find( 
				MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_landmark_points>().items, p =>
				                p.landmark_id == this.Ro.LandmarkId
				               );
			// An enemy_id of 0 leaves EnemyTemplate null, so readers must check it.
			if( this.Template.enemy_id != 0 ) {
				this.EnemyTemplate = Array.Find( 
					MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_enemy_info>().items, p =>
					                p.enemy_id == this.Template.enemy_id
					               );
			}
		}

		public RocPioneerLandmarksInfo Ro { get; private set; }
		public Tm_pioneer_landmark_info_list Template { get; private set; }
		public Tm_pioneer_enemy_info_list EnemyTemplate { get; private set; }
		public Tm_pioneer_landmark_points_list PointTemplate { get; private set; }

		/// <summary>
		/// True when some unlocked division slot reports the time as inside its window. It is false
		/// for any draw_type other than 5.
		/// </summary>
		public bool IsValidTime( ulong time )
		{
			return GetValidDivisionInfo( time ) != null;
		}

		/// <summary>
		/// 有効な開放時間の終了までの時間
		/// </summary>
		public long GetEndTimeSpan( ulong current )
		{
			var d = GetValidDivisionInfo( current );
			if( d == null ) {
				return 0;
			}

			long span = d.GetEndTimeSpan( current );
			return span;
		}

		/// <summary>
		/// 次回の開放時間
		/// </summary>
		public ulong GetNextStartTime( ulong current )
		{
			// Only draw_type 5 landmarks have scheduled openings. A return of 0 means no next
			// opening, both here and when no slot yields a start.
			if( this.Template.draw_type != 5 ) {
				return 0;
			}
			SetDivisionInfoIfNeed();

			ulong next = 0;
			foreach( var d in this.tmPioneerDivisionInfos ) {
				if( d == null ) {
					continue;
				}

				// 指定のパスファインダーをクリアしているかのチェック
				if( d.open_clear_map_template_id != 0 ) {
					bool bClear = false;
					// Only the first main quest found for the map decides the unlock. An empty
					// result keeps the slot locked. The same check is repeated in the other two
					// time queries.
					foreach( var info in MapQuestList.GetByMapId( d.open_clear_map_template_id, true ) ) {
						if ( info.IsMain == false ) {
							continue;
						}
						bClear = info.IsClear;
						break;
					}
					if ( bClear == false ) {
						continue;
					}
				}
				
				ulong s = d.GetNextStartTime( current );
				if( s == 0 ) {
					continue;
				}
				// Keeps the smallest non-zero start. Example: slots returning 0, 1500 and 1200
				// give 1200.
				if( next == 0 || next > s ) {
					next = s;
				}
			}
			return next;
		}

		/// <summary>
		/// 本日の有効な開放曜日、イベント種別
		/// </summary>
		public Tm_pioneer_division_info_list[] GetTodayDivisionInfo( ulong time )
		{
			var l = new List<Tm_pioneer_division_info_list>();
			if( this.Template.draw_type != 5 ) {
				return l.ToArray();
			}
			SetDivisionInfoIfNeed();

			// Adds 32400 seconds (9 hours) before taking the weekday, so the day boundary is
			// shifted from UTC midnight by that amount.
			ulong t = time + 32400ul;
			var dt = MCSystem.UnixEpoch.AddSeconds( t );
			foreach( var d in this.tmPioneerDivisionInfos ) {
				if( d == null ) {
					continue;
				}

				if( d.open_clear_map_template_id != 0 ) {
					bool bClear = false;
					foreach( var info in MapQuestList.GetByMapId( d.open_clear_map_template_id, true ) ) {
						if ( info.IsMain == false ) {
							continue;
						}
						bClear = info.IsClear;
						break;
					}
					if ( bClear == false ) {
						continue;
					}
				}

				// 曜日のチェック
				if( d.open_dayoftheweek == 0 || ( d.open_dayoftheweek & (1 << (int)dt.DayOfWeek ) ) != 0 ) {
					l.Add( d );
				}
			}
			return l.ToArray();
		}

		private Tm_pioneer_division_info_list GetValidDivisionInfo( ulong time )
		{
			if( this.Template.draw_type != 5 ) {
				return null;
			}
			SetDivisionInfoIfNeed();

			// Slots are tried from 0 to 3, and the first unlocked slot covering the time wins, so
			// overlapping windows resolve to the lower slot.
			foreach( var d in this.tmPioneerDivisionInfos ) {
				if( d == null ) {
					continue;
				}

				if( d.open_clear_map_template_id != 0 ) {
					bool bClear = false;
					foreach( var info in MapQuestList.GetByMapId( d.open_clear_map_template_id, true ) ) {
						if ( info.IsMain == false ) {
							continue;
						}
						bClear = info.IsClear;
						break;
					}
					if ( bClear == false ) {
						continue;
					}
				}

				if( d.IsValidTime( time ) ) {
					return d;
				}
			}
			return null;
		}

		private void SetDivisionInfoIfNeed()
		{
			// Once built, the array is kept even if it has null slots, so division rows loaded
			// later are not picked up.
			if( this.tmPioneerDivisionInfos != null ) {
				return;
			}

			// Slot i holds the division whose division_time_id equals draw_value i. A value of 0
			// or less, or an id with no match, leaves the slot null.
			this.tmPioneerDivisionInfos = new Tm_pioneer_division_info_list[4];
			if( this.Template.draw_value0 > 0 ) {
				this.tmPioneerDivisionInfos[0] = Array.Find( 
					MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_division_info>().items, p =>
					                p.division_time_id == this.Template.draw_value0
					               );
			}
			if( this.Template.draw_value1 > 0 ) {
				this.tmPioneerDivisionInfos[1] = Array.Find( 
					MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_division_info>().items, p =>
					                p.division_time_id == this.Template.draw_value1
					               );
			}
			if( this.Template.draw_value2 > 0 ) {
				this.tmPioneerDivisionInfos[2] = Array.Find( 
					MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_division_info>().items, p =>
					                p.division_time_id == this.Template.draw_value2
					               );
			}
			if( this.Template.draw_value3 > 0 ) {
				this.tmPioneerDivisionInfos[3] = Array.Find( 
					MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_division_info>().items, p =>
					                p.division_time_id == this.Template.draw_value3
					               );
			}
		}

		private Tm_pioneer_division_info_list[] tmPioneerDivisionInfos;
	}
}
