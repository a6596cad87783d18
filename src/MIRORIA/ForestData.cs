/*
 * Holds forest state from server responses in one static instance: the main info record, placed
 * units keyed by ForestUnitIndex, and obtained-unit counts keyed by status id. Each Set overload
 * updates only the parts its response carries. Some replace the info record, and others pass point
 * or tutorial-step data to Info.Set. Queries compare unit times against server time and read the
 * three use-item slots. Init must run before any other member, since every member goes through the
 * instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MIRORIA.Net;
using ElbeRix.Unity;

namespace MIRORIA
{
/// <summary>
/// RocForestInfo data.
/// </summary>
public class ForestData
{
	static ForestData _instance;
	
	// Fields.
	RocForestInfo _info = new RocForestInfo ();
	Dictionary<int, ForestUnitInfo> _unitInfos = new Dictionary<int, ForestUnitInfo> ();
	Dictionary<int, ForestGetUnitInfo> _getUnitInfos = new Dictionary<int, ForestGetUnitInfo> ();
	
	// Properties.
	public static RocForestInfo Info { get { return _instance._info; } }
	public static Dictionary<int, ForestUnitInfo> UnitInfos { get { return _instance._unitInfos; } }
	public static Dictionary<int, ForestGetUnitInfo> GetUnitInfos { get { return _instance._getUnitInfos; } }

	//======================================================================
	
	public static bool IsDebugTime { get; set; }
	
	public static int TutorialCount { get { return Info.TutorialCount; } }
	public static bool IsTutorial() 
	{ 
		// Counts 0 through 9 mean the tutorial is still running; 10 and above mean it is done.
		if( Info.TutorialCount < 10 ) return true;
		
		return false;
	}
	
	public static bool IsForestUnitAppear(int statusID)
	{
		foreach( int key in UnitInfos.Keys ) 
		{
			if( UnitInfos[key].Ro.UnitStatusId != statusID ) continue;
			
			// A unit whose GetTime is still later than the current server time has not appeared
			// yet, so it is skipped.
			if( (ulong)UnitInfos[key].Ro.GetTime > ElbeRix.Unity.MCSystem.GetUnixServerTime() ) continue;
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Gets the forest get unit info.
	/// </summary>
	/// <returns>The forest get unit info.</returns>
	/// <param name="statusID">Status I.</param>
	public static ForestGetUnitInfo GetForestGetUnitInfo (int statusID)
	{
		if (_instance._getUnitInfos.ContainsKey (statusID))
			return _instance._getUnitInfos [statusID];
		
		return null;
	}
	
	public static ForestGetUnitInfo GetForestGetUnitInfoFromLooksID (int looksID)
	{
		foreach( int key in GetUnitInfos.Keys ) 
		{
			if( GetUnitInfos[key].GetUnitLooksId != looksID ) continue;
			
			return GetUnitInfos[key];
		}
		
		return null;
	}
	
	
	/// <summary>
	/// Each value has only bits 16–23 set. GetCurrentUseItem compares it against those bits of an
	/// item template id.
	/// </summary>
	public enum ItemIdMask
	{
		Otori	= /*0x4A0000*/ 4849664,
		Uchiwa	= /*0x480000*/ 4718592,
		Ryouri	= /*0x490000*/ 4784128,
	};

	//----------------------------------------------------------------------
	// Public methods.
	//----------------------------------------------------------------------

	public static void Init()
	{
		_instance = new ForestData();
	}

	public static void Set(RocForestAllInfo ro)
	{
		// Replaces the whole info record with the first entry. Both unit tables are then merged
		// without being cleared, so entries missing from this response stay stored.
		_instance._info = ro.ForestInfo[0];
		Set( ro.ForestUnitList );
		Set( ro.ForestGetUnitList );
	}

	public static void Set(RocForestUnitGet ro)
	{
		Set( ro.ForestUnitList );
		// Point data goes to Info.Set on the existing record instead of replacing the record.
		if (ro.ForestPointInfo.Length > 0)
			Info.Set (ro.ForestPointInfo [0]);
	}
	
	public static void Set (RocItemUse ro)
	{
		if (ro.ForestInfo.Length > 0)
			_instance._info = ro.ForestInfo [0];
		
		Set (ro.ForestUnitList);
	}
	
	public static void Set(RocShopBuy ro)
	{
		if( ro.ForestPointInfo.Length > 0 ) 
		{
			Info.Set(ro.ForestPointInfo[0]);
		}
	}
	
	public static void Set(RocForestUnitInfo[] ro)
	{
		foreach( RocForestUnitInfo r in ro ) 
		{
			// Keyed by ForestUnitIndex. An index that is already stored gets overwritten, and
			// other indexes are left alone.
			_instance._unitInfos[r.ForestUnitIndex] = new ForestUnitInfo(r);
		}
	}
	
	public static void Set(RocForestGetUnitInfo[] ro)
	{
		foreach (RocForestGetUnitInfo r in ro) 
		{
			// Sets each count to the server value. AddGetUnitInfo adds to the count instead.
			_instance._getUnitInfos[r.GetUnitStatusId] = new ForestGetUnitInfo(r.GetUnitStatusId, r.GetCount);
		}
	}
	
	//======================================================================
	// Pointint.

	public static void Set (RocForestPointInfo ro)
	{
		Info.Set (ro);
	}

		
	//======================================================================
	// Steps
	
	public static void Set (RocForestTutorialStep ro)
	{
		Info.Set (ro);
	}

	//======================================================================
	// Items

	public static void AddGetUnitInfo(int unitStatusId, int count)
	{
		// Adds to the existing count, or creates a new entry that starts at count if the status id
		// is new.
		if (_instance._getUnitInfos.ContainsKey (unitStatusId)) 
		{
			_instance._getUnitInfos[unitStatusId].AddCount(count);
		}
		else
		{
			_instance._getUnitInfos[unitStatusId] = new ForestGetUnitInfo (unitStatusId, count);
		}
	}
	
	public static int GetCurrentUseItem(ItemIdMask idMask)
	{
		// The mask keeps bits 16–23 of each slot. For example, 0x4A0012 & 0xFF0000 gives 0x4A0000,
		// which equals Otori, so that slot's id is returned. Slots are checked in order 0, 1, 2
		// and the first match wins; 0 means no slot matched.
		if ((Info.UseItemTemplateId0 & 0xFF0000) == (int)idMask) {
			return Info.UseItemTemplateId0;
		}
		if ((Info.UseItemTemplateId1 & 0xFF0000) == (int)idMask) {
			return Info.UseItemTemplateId1;
		}
		if ((Info.UseItemTemplateId2 & 0xFF0000) == (int)idMask) {
			return Info.UseItemTemplateId2;
		}
		return 0;
	}
	
	public static bool IsUseItem(int item_id)
	{
		if( Info.UseItemTemplateId0 == item_id ) return true;
		if( Info.UseItemTemplateId1 == item_id ) return true;
		if( Info.UseItemTemplateId2 == item_id ) return true;
		
		return false;
	}
	
	public static bool IsAllAppear()
	{
		if( UnitInfos.Count <= 0 ) return false;
		
		ulong time = MCSystem.GetUnixServerTime();
		foreach( ForestUnitInfo info in UnitInfos.Values ) 
		{
			// The result is false if any entry is missing, any slot is empty (status id 0), or any
			// unit's GetTime is still in the future. An empty table also returns false.
			if( info == null || info.Ro == null ) return false;
			if( info.Ro.UnitStatusId == 0 ) return false;
			if( time < (ulong)info.Ro.GetTime ) return false;
		}
		
		return true;
	}
	
	public static ulong GetLastUnitGetTime()
	{
		// Returns the latest GetTime among occupied slots, or 0 if no slot has a unit. Unlike
		// IsAllAppear, empty or missing entries are skipped rather than ending the check.
		ulong lastTime = 0;
		foreach( ForestUnitInfo info in UnitInfos.Values ) 
		{
			if( info == null || info.Ro == null ) continue;
			if( info.Ro.UnitStatusId == 0 ) continue;
			if( lastTime >= (ulong)info.Ro.GetTime ) continue;
			
			lastTime = (ulong)info.Ro.GetTime;
		}
		
		return lastTime;
	}
	
}


/// <summary>
/// RocForestGetUnitInfo data.
/// </summary>
public class ForestGetUnitInfo
{
	public ForestGetUnitInfo(int unitStatusId, int count)
	{
		GetUnitStatusId = unitStatusId;
		GetCount = count;
		
		// The looks id comes from the template lookup with level arguments 1 and 1. It stays 0 if
		// no template is found.
		var tm = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_looks_info> ()
			.GetDataAllFromStatusIDWithLevel (unitStatusId, 1, 1);
		if (tm != null)
			GetUnitLooksId = tm.unit_looks_id;
	}
	
	public int GetUnitStatusId { get; private set; }
	public int GetUnitLooksId { get; private set; }
	public int GetCount { get; private set; }
	
	public void AddCount(int num)
	{
		GetCount += num;
	}
}


/// <summary>
/// RocForestUnitInfo data.
/// </summary>
public class ForestUnitInfo
{
	public ForestUnitInfo (RocForestUnitInfo ro)
	{
		Ro = ro;
		
		// Status id 0 marks an empty slot, which leaves the template null and the looks id 0. For
		// any other id, the forest template row for that id supplies the level passed to the looks
		// lookup.
		if ( Ro.UnitStatusId != 0 ) {
			TmForestUnitInfo = Array.Find (
				MIRORIAApp.ItemTemplateManager.Get<Tm_forest_unit_info> ().items, 
				p => p.unit_status_id == Ro.UnitStatusId);
			
			var tm2 = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_looks_info> ()
				.GetDataAllFromStatusIDWithLevel (TmForestUnitInfo.unit_status_id, TmForestUnitInfo.level, TmForestUnitInfo.level);
			UnitLooksId = tm2.unit_looks_id;
		}
	}
	
	public RocForestUnitInfo Ro { get; private set; }
	public Tm_forest_unit_info_list TmForestUnitInfo { get; private set; }
	public int UnitLooksId { get; private set; }
}
}
