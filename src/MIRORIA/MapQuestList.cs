/*
 * Keeps the client's copy of server map quest groups and turns each into a MapQuestInfo, which
 * pairs the server record with its group template and up to five quest templates. MapQuestInfo
 * reads live progress from the map totals in MapList and keeps a snapshot of those counts, so live
 * and saved clear states can be compared. MapQuestList is a static facade over one dictionary that
 * Init creates; every Set and Get call goes through it, so Init must run first. Each lookup scans
 * the dictionary values and returns matches in the dictionary's enumeration order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MIRORIA;
using MIRORIA.Net;

namespace MIRORIA
{
	public class MapQuestInfo
	{
		/// <summary>
		/// Server record for this group; its Step drives IsClear and both display checks, and its
		/// ClearFlag0-4 feed ClearCount.
		/// </summary>
		public RocMapQuestInfo Ro {get; private set;}
		public Tm_map_quest_list_list Template { get; private set; }
		public Tm_quest_info_list[] QuestTemplates { get; private set; }
		/// <summary>
		/// Per-slot snapshot of GetCurrentClearNum, taken in the constructor and again by
		/// SetSaveCurrentClearNum; IsSaveCurrentClear tests these values instead of the live
		/// totals.
		/// </summary>
		public int[] SavedCurrentNums { get; private set; }
		
		/// <summary>
		/// GetByMapId (by default), GetCurrentMain and GetCurrentSub skip entries at step 20.
		/// </summary>
		public bool IsClear { get { return Ro.Step == 20; } }
		
		/// <summary>
		/// Template types 0-3 combine two flags: 0 main, 1 sub, 2 main event, 3 sub event. Any
		/// other type matches none of the three.
		/// </summary>
		public bool IsMain { get { return this.Template.type == 0 || this.Template.type == 2; } }
		public bool IsSub { get { return this.Template.type == 1 || this.Template.type == 3; } }
		public bool IsEvent { get { return this.Template.type == 2 || this.Template.type == 3; } }
		
		/// <summary>
		/// Counts slots 0-4 whose quest id is positive and whose matching server clear flag is
		/// nonzero; a flag on a slot with quest id 0 is not counted.
		/// </summary>
		public int ClearCount
		{
			get
			{
				int cnt = 0;
				if(Template.quest_id_00 > 0 && Ro.ClearFlag0 != 0) cnt++;
				if(Template.quest_id_01 > 0 && Ro.ClearFlag1 != 0) cnt++;
				if(Template.quest_id_02 > 0 && Ro.ClearFlag2 != 0) cnt++;
				if(Template.quest_id_03 > 0 && Ro.ClearFlag3 != 0) cnt++;
				if(Template.quest_id_04 > 0 && Ro.ClearFlag4 != 0) cnt++;
				
				return cnt;
			}
		}
		
		/// <summary>
		/// Number of slots with a positive quest id, so 0 to 5.
		/// </summary>
		public int QuestCount
		{
			get
			{
				int cnt = 0;
				if(Template.quest_id_00 > 0) cnt ++;
				if(Template.quest_id_01 > 0) cnt ++;
				if(Template.quest_id_02 > 0) cnt ++;
				if(Template.quest_id_03 > 0) cnt ++;
				if(Template.quest_id_04 > 0) cnt ++;
				
				return cnt;
			}
		}
		
		
		/// <summary>イベント終了、結果画面表示まで</summary>
		public bool IsDisplayResult
		{
			// Returns false only at the step the matching branch names: step 5 for main event
			// quests and step 10 for all other main and sub quests. Any other step, including 20,
			// gives true. Types outside 0-3 give false.
			get
			{
				if(this.IsMain)
				{
					if(this.IsEvent)
					{
						return this.Ro.Step != 5;
					}
					else
					{
						return this.Ro.Step != 10;
					}
				}
				else if(this.IsSub)
				{
					if(this.IsEvent)
					{
						return this.Ro.Step != 10;
					}
					else
					{
						return this.Ro.Step != 10;
					}
				}
			
				return false;
			}
		}
		
		/// <summary>クリア演出表示までのcheck </summary>
		public bool IsDisplayClearAnimation
		{
			// Main quests only: true at step 5 for event quests and at step 10 otherwise. Sub
			// quests and unknown types always give false.
			get
			{
				if(this.IsMain)
				{
					if(this.IsEvent)
					{
						return this.Ro.Step == 5;
					}
					else
					{
						return this.Ro.Step == 10;
					}
				}
				
				return false;
			}
		}
		
		/// <summary>
		/// Finds the map total entry whose map, landmark and item id match this group's template
		/// and the slot's clear_id, then returns the counter that the slot's clear_type selects. A
		/// missing map, total array, slot template or entry, or a clear type not listed, gives 0.
		/// The index must be 0-4.
		/// </summary>
		public int GetCurrentClearNum(int quest_id_index)
		{
			MapInfo mapInfo = MapList.Get(this.Template.map_template_id);
			if(mapInfo == null || mapInfo.TotalInfo==null) return 0;
			
			Tm_quest_info_list data = this.QuestTemplates[quest_id_index];
			if(data == null) return 0;
			
			RocPioneerMapTotalInfo itemTotalInfo = Array.Find(mapInfo.TotalInfo, p => p.MapTemplateId == Template.map_template_id && p.LandmarkId == Template.landmark_id && p.GetId == data.clear_id);
			if(itemTotalInfo == null) return 0;
			
			switch((ClearType)data.clear_type)
			{
				case ClearType.GET: 			return itemTotalInfo.GetCount;
				case ClearType.USE: 			return itemTotalInfo.UseCount;
				case ClearType.SALE: 			return itemTotalInfo.SaleCount;
				case ClearType.GET_CACHE:		return itemTotalInfo.GetCountCache;
				case ClearType.USE_CACHE:		return itemTotalInfo.UseCountCache;
				case ClearType.SALE_CACHE:		return itemTotalInfo.SaleCountCache;
			}

			return 0;
		}
		
		/// <summary>
		/// Example: clear_value 3 and a live count of 3 counts as cleared. An empty slot gives
		/// false.
		/// </summary>
		public bool IsCurrentClear(int quest_id_index)
		{
			Tm_quest_info_list data = this.QuestTemplates[quest_id_index];
			if(data == null) return false;
			
			int clearNum = GetCurrentClearNum(quest_id_index);
			
			return clearNum >= data.clear_value;
		}
		
		/// <summary>
		/// Checks all five slots; empty slots count as not cleared, so the result never exceeds
		/// QuestCount.
		/// </summary>
		public int CurrentClearCount()
		{
			int cnt = 0;
			for(int i=0; i<this.QuestTemplates.Length; i++)
			{
				if(IsCurrentClear(i)) cnt++;
			}
			return cnt;
		}
		
		/// <summary>
		/// Overwrites every slot, storing 0 for empty ones. Both the constructor and
		/// MapQuestList.SetSaveCurrentNumAll call it.
		/// </summary>
		public void SetSaveCurrentClearNum()
		{
			for(int i=0; i<this.QuestTemplates.Length; i++)
			{
				this.SavedCurrentNums[i] = this.GetCurrentClearNum(i);
			}
		}
		
		/// <summary>
		/// Same test as IsCurrentClear, but against the snapshot. A slot that this returns false
		/// for while IsCurrentClear returns true reached its target after the last snapshot.
		/// </summary>
		public bool IsSaveCurrentClear(int quest_id_index)
		{
			Tm_quest_info_list data = this.QuestTemplates[quest_id_index];
			if(data == null) return false;
			
			int clearNum = this.SavedCurrentNums[quest_id_index];
			
			return clearNum >= data.clear_value;
		}
		
		
		public MapQuestInfo(RocMapQuestInfo info)
		{
			Ro = info;
			
			QuestTemplates = new Tm_quest_info_list[5];
			SavedCurrentNums = new int[5];
			
			// Groups whose id has 0x89 in bits 16-23 are looked up in the event quest table and
			// copied into a map quest row, so the rest of the class reads one row type. For other
			// ids, Template is null when no row matches.
			if((Ro.QuestGroupId & 0xFF0000) == 0x890000)
			{
				Tm_event_quest_list_list _list = Array.Find(MIRORIAApp.ItemTemplateManager.Get<Tm_event_quest_list>().items, p => p.quest_group_id == Ro.QuestGroupId); 
				Template = new Tm_map_quest_list_list();
				Template.CopyFrom(_list);
			}
			else
			{
				Template = Array.Find(MIRORIAApp.ItemTemplateManager.Get<Tm_map_quest_list>().items, p => p.quest_group_id == Ro.QuestGroupId); 
			}
			
			// Order matters: SetQuestTemplate reads Template, and the snapshot reads
			// QuestTemplates.
			SetQuestTemplate();
			
			SetSaveCurrentClearNum();
		}
		
		/// <summary>
		/// A slot stays null when its quest id is 0 or no quest row has that id.
		/// </summary>
		void SetQuestTemplate()
		{
			Tm_quest_info _info = MIRORIAApp.ItemTemplateManager.Get<Tm_quest_info>(); 
			
			if(Template.quest_id_00 > 0) QuestTemplates[0] = Array.Find(_info.items, p => p.quest_id == Template.quest_id_00);
			if(Template.quest_id_01 > 0) QuestTemplates[1] = Array.Find(_info.items, p => p.quest_id == Template.quest_id_01);
			if(Template.quest_id_02 > 0) QuestTemplates[2] = Array.Find(_info.items, p => p.quest_id == Template.quest_id_02);
			if(Template.quest_id_03 > 0) QuestTemplates[3] = Array.Find(_info.items, p => p.quest_id == Template.quest_id_03);
			if(Template.quest_id_04 > 0) QuestTemplates[4] = Array.Find(_info.items, p => p.quest_id == Template.quest_id_04);
		}
	}
	
	public class MapQuestList
	{
		/// <summary>
		/// Assigned only by Init; each static member dereferences it.
		/// </summary>
		static MapQuestList _instance;
		
		/// <summary>
		/// Keyed by QuestGroupIndex, not QuestGroupId, so GetByQuestGroupId must scan the values.
		/// </summary>
		Dictionary<int, MapQuestInfo> infos = new Dictionary<int, MapQuestInfo>();
		
		public static void Init()
		{
			_instance = new MapQuestList();
		}
		public MapQuestList()
		{
			
		}
		
		/// <summary>
		/// Each record replaces any entry with the same index by a freshly built MapQuestInfo,
		/// which reloads its templates and retakes its snapshot.
		/// </summary>
		public static void SetMapQuestInfo(RocMapQuestInfo[] _infos)
		{
			foreach(RocMapQuestInfo info in _infos)
			{
				_instance._SetMapQuestInfo(info);
			}
		}
		public static void SetMapQuestInfo(RocMapQuestInfo _info)
		{
			_instance._SetMapQuestInfo(_info);
		}
		public static void SetMapQuestList(RocMapQuestList _list)
		{
			foreach(RocMapQuestInfo info in _list.MapQuestList)
			{
				_instance._SetMapQuestInfo(info);
			}
		}
		
		public static List<MapQuestInfo> GetByMapId(int map_id, bool includeCleared = false)
		{
			List<MapQuestInfo> _list = new List<MapQuestInfo>();
			foreach(MapQuestInfo info in _instance.infos.Values)
			{
				if(info.Template.map_template_id != map_id) continue;
				// Cleared entries (step 20) are left out unless includeCleared is set.
				if(!includeCleared && info.IsClear) continue;
				
				_list.Add(info);
			}
			return _list;
		}
		
		public static MapQuestInfo GetByQuestGroupId(int quest_group_id)
		{
			foreach(MapQuestInfo info in _instance.infos.Values)
			{
				// Returns the first entry with this id, or null.
				if(info.Ro.QuestGroupId == quest_group_id) return info;
			}
			return null;
		}
		
		public static List<MapQuestInfo> GetByType(ServerDefine map_quest_type)
		{
			List<MapQuestInfo> _list = new List<MapQuestInfo>();
			foreach(MapQuestInfo info in _instance.infos.Values)
			{
				// Compares the raw template type with the enum's integer value.
				if(info.Template.type != (int)map_quest_type) continue;
				
				_list.Add(info);
			}
			return _list;
		}
		
		/// <summary>一番若いメインクエストを取得</summary>
		public static MapQuestInfo GetCurrentMain(bool bIgnoreEvent = true)
		{
			// Returns the first uncleared main quest found in dictionary order. Event main quests
			// are skipped unless bIgnoreEvent is false. Null if none.
			foreach(MapQuestInfo info in _instance.infos.Values)
			{
				if(info.IsClear) continue;
				if(!info.IsMain) continue;
				if(bIgnoreEvent && info.IsEvent) continue;
				return info;
			}
			return null;
		}
		
		public static MapQuestInfo GetCurrentSub(int map_id)
		{
			foreach(MapQuestInfo info in _instance.infos.Values)
			{
				// First uncleared sub quest on this map in dictionary order, or null.
				if(info.Template.map_template_id != map_id) continue;
				if(!info.IsSub) continue;
				if(info.IsClear) continue;
				return info;
			}
			return null;
		}
		
		public static int GetSubQuestCount(int map_id)
		{
			// Counts the sub quests that lead up to the current sub quest on this map, through
			// GetSubQuestCountRecv.
			MapQuestInfo subInfo = MapQuestList.GetCurrentSub(map_id);
			if(subInfo == null) return 0;
			
			return GetSubQuestCountRecv(subInfo.Ro.QuestGroupId, 0);
		}
		
		/// <summary>
		/// Walks the chain backward: it finds a sub quest that lists quest_group_id among next ids
		/// 0-4, then repeats from that quest's id, adding one per step. Only the first match at
		/// each level is followed. Example: chain A-&gt;B-&gt;C with C current gives 2. The stop at
		/// 6 caps the result and ends the recursion even if the chain loops.
		/// </summary>
		public static int GetSubQuestCountRecv(int quest_group_id, int count)
		{
			if(count >= 6) return count;
			
			foreach(MapQuestInfo info in _instance.infos.Values)
			{
				if(!info.IsSub) continue;
				if(info.Template.next_quest_group_id_0 == quest_group_id ||
					info.Template.next_quest_group_id_1 == quest_group_id || 
					info.Template.next_quest_group_id_2 == quest_group_id || 
					info.Template.next_quest_group_id_3 == quest_group_id ||
					info.Template.next_quest_group_id_4 == quest_group_id
				)
				{
					return GetSubQuestCountRecv(info.Ro.QuestGroupId, count + 1);
				}
			}
			return count;
		}
		
		public static void SetSaveCurrentNumAll()
		{
			foreach(MapQuestInfo info in _instance.infos.Values)
			{
				info.SetSaveCurrentClearNum();
			}
		}
		
		void _SetMapQuestInfo(RocMapQuestInfo info)
		{
			// Replaces the entry rather than merging it.
			infos[info.QuestGroupIndex] = new MapQuestInfo(info);
		}
	}
}
