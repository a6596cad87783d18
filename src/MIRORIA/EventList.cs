/*
 * Stores event records from server responses, keyed by event id. Each record is paired with the
 * template row looked up when it is built. The Set overloads unwrap lists, skip null input and
 * overwrite by id, so a repeated id keeps the latest record. Init creates the store and must run
 * first.
 */
using System.Collections.Generic;
using MIRORIA.Net;

namespace MIRORIA
{
/// <summary>
/// EventData class.
/// </summary>
public class EventData
{
	public EventData(RocEventInfo ro)
	{
		Ro = ro;		
		Template = MIRORIAApp.ItemTemplateManager.Get<Tm_event_list> ().GetDataFromID (Ro.EventId);
	}
	
	public RocEventInfo Ro { get; private set; }
	public Tm_event_list_list Template { get; private set; }
}


/// <summary>
/// ListingDataEvent class.
/// </summary>
public class EventList
{
	static EventList _instance;
	Dictionary<int, EventData> datas = new Dictionary<int, EventData>();
	
	public static void Init()
	{
		_instance = new EventList();
	}
	
	public static void Set(RocEventList list)
	{
		if( list == null ) return;		
		Set (list.EventList);
	}
	
	public static void Set(RocEventInfo[] infos)
	{
		if( infos == null ) return;
		
		foreach( RocEventInfo info in infos ) 
		{
			Set(info);
		}
	}
	
	public static void Set(RocEventInfo info)
	{
		if( info == null ) return;

		_instance.datas[info.EventId] = new EventData(info);
	}
	
	public static EventData GetById(int eventId)
	{
		if (!_instance.datas.ContainsKey (eventId)) return null;
		
		return _instance.datas[eventId];
	}
	
	/// <summary>
	/// Returns the first entry, in dictionary enumeration order, whose template matches both the
	/// type and the state. Entries without a template are skipped, and nothing is returned while
	/// the player is in the tutorial.
	/// </summary>
	public static EventData GetEvent(int eventType, EventState state)
	{
		if( PlayerData.IsTutorial() ) return null;
		
		foreach( EventData data in _instance.datas.Values ) 
		{
			if( data.Template == null ) continue;
			if( data.Template.event_type != eventType ) continue;
			if( data.Template.State != state ) continue;
			
			return data;
		}
		
		return null;
	}
}
}
