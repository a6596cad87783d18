/*
 * Keeps a process-wide table of MapInfo objects keyed by map template id and routes each kind of
 * server data to the matching one. The static methods forward to one instance, so Init must run
 * before any of them, or they fail on a null instance. Calling Init again discards all maps. Each
 * setter creates the MapInfo on first use, so map records, landmarks, totals and link landmarks
 * can arrive in any order.
 */
using MIRORIA.Net;
using ElbeRix.Unity;
using System.Collections.Generic;

namespace MIRORIA
{
	/// <summary>
	/// パスファインダーマップ一覧
	/// </summary>
	public class MapList
	{
		public static bool bOpenDetail = false;
		
		/// <summary>
		/// マップ一覧を初期化
		/// </summary>
		public static void Init()
		{
			_instance = new MapList();
		}
		
		/// <summary>
		/// MapInfoを受け取った
		/// </summary>
		public static void SetMapInfo( RocPioneerMapInfo info )
		{
			_instance._SetMapInfo( info );
		}
		
		/// <summary>
		/// MapInfoListを受け取った
		/// </summary>
		public static void SetMapList( RocPioneerMapList list )
		{
			// Each map in the list is merged in turn, and maps absent from the list keep their
			// existing entries.
			foreach( var info in list.PioneerMapList ) {
				_instance._SetMapInfo( info );
			}
		}

		public static void SetLandmarkInfo( int mapTemplateId, RocPioneerLandmarksInfo[] info )
		{
			_instance._SetLandmarkInfo( mapTemplateId, info );
		}
		
		public static void SetLandmarkList( int mapTemplateId, RocPioneerLandmarksList list )
		{
			_instance._SetLandmarkInfo( mapTemplateId, list.PioneerLandmarksList );
		}

		public static void SetTotalInfo( int mapTemplateId, RocPioneerMapTotalInfo[] info )
		{
			_instance._SetTotalInfo( mapTemplateId, info );
		}
		
		public static void SetTotalList( int mapTemplateId, RocPioneerMapTotalList list )
		{
			_instance._SetTotalInfo( mapTemplateId, list.PioneerMapTotalList );
		}

		public static void SetLinkLandmarkInfo( int mapTemplateId, RocPioneerLinkLandmarkInfo[] info )
		{
			_instance._SetLinkLandmarkInfo( mapTemplateId, info );
		}
		
		public static void SetLinkLandmarkList( int mapTemplateId, RocPioneerLinkLandmarkList list )
		{
			_instance._SetLinkLandmarkInfo( mapTemplateId, list.LinkLandmarkList );
		}

		public static MapInfo Get( int map_template_id )
		{
			return _instance.GetInfo( map_template_id );
		}
		
		public static MapInfo[] GetAll()
		{
			var l = new List<MapInfo>();
			// Returns a copy in the dictionary's enumeration order, which is not guaranteed to
			// follow map id.
			foreach( var info in _instance.infos.Values ) {
				l.Add( info );
			}
			return l.ToArray();		
		}

		/// <summary>
		/// 一致したLandmarkInfoを返す
		/// </summary>
		public static LandmarkInfo GetLandmark( int landmark_id )
		{
			// Searches by LandmarkId across every map and returns the first match. Maps whose
			// landmarks have not arrived are skipped.
			foreach( var info in _instance.infos.Values ) {
				if( info.Landmarks == null ) {
					continue;
				}

				var lm = System.Array.Find( info.Landmarks, p =>
					p.Ro.LandmarkId == landmark_id
				);
				if( lm != null ) {
					return lm;
				}
			}
			return null;
		}

		private void _SetMapInfo( RocPioneerMapInfo info )
		{
			if( ! infos.ContainsKey( info.MapTemplateId ) ) {
				infos[info.MapTemplateId] = new MapInfo();
			}
			// An existing map keeps its landmarks and totals, and only its record and templates
			// are replaced.
			infos[info.MapTemplateId].SetMapInfo( info );
		}
		
		private void _SetLandmarkInfo( int mapTemplateId, RocPioneerLandmarksInfo[] info )
		{
			if( ! infos.ContainsKey( mapTemplateId ) ) {
				infos[mapTemplateId] = new MapInfo();
			}
			infos[mapTemplateId].SetLandmarks( info );
		}
		
		private void _SetTotalInfo( int mapTemplateId, RocPioneerMapTotalInfo[] info )
		{
			if( ! infos.ContainsKey( mapTemplateId ) ) {
				infos[mapTemplateId] = new MapInfo();
			}
			// Stored as it arrives. TotalInfoAll is derived from templates and landmarks, not from
			// this, so it is not rebuilt.
			infos[mapTemplateId].TotalInfo = info;
		}

		private void _SetLinkLandmarkInfo( int mapTemplateId, RocPioneerLinkLandmarkInfo[] info )
		{
			if( ! infos.ContainsKey( mapTemplateId ) ) {
				infos[mapTemplateId] = new MapInfo();
			}
			infos[mapTemplateId].SetLinkLandmarks( info );
		}

		private MapInfo GetInfo( int map_template_id )
		{
			// An unknown id yields null rather than an empty MapInfo.
			if( infos.ContainsKey( map_template_id ) ) {
				return infos[map_template_id];
			}
			return null;
		}

		private Dictionary<int, MapInfo> infos = new Dictionary<int, MapInfo>();
		private static MapList _instance;
	}
}
