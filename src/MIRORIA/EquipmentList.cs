/*
 * Keeps a static list of items built from weapon server responses and merges updates by
 * WeaponIndex. Init creates the list, so it must run before any update or lookup.
 */
using System.Collections.Generic;
using MIRORIA.Net;

namespace MIRORIA{
/// <summary>
/// ListingDataWeapon class.
/// </summary>
public class EquipmentList
{
	public static void Init()
	{
		List = new List<ItemData>();
	}
	
	public static void UpdateFrom(RocWeaponList ro)
	{
		UpdateFrom(ro.WeaponList);
	}
	
	public static void UpdateFrom(RocWeaponInfo[] ro)
	{
		foreach (RocWeaponInfo r in ro) 
		{
			UpdateFrom(r);
		}
	}
	
	public static void UpdateFrom(RocWeaponInfo ro)
	{
		// A count of zero or less removes an existing entry, or skips a new one. Any other count
		// adds a new entry or updates the existing one in place.
		ItemData item = GetDataFromIndex(ro.WeaponIndex);
		if( item == null ) 
		{
			if( ro.WeaponCount <= 0 ) return;
			
			List.Add(new ItemData(ro));
		}
		else 
		{
			if( ro.WeaponCount <= 0 ) 
			{
				List.Remove(item);
				return;
			}
			
			item.UpdateFrom(ro);
		}
	}
	
	public static ItemData GetDataFromID(int id)
	{
		ItemData item = List.Find(delegate(ItemData i){
			return (i.ID == id);
		});
		
		return item;
	}
	
	public static ItemData GetDataFromIndex(int index)
	{
		ItemData item = List.Find(delegate(ItemData i){
			return (i.Index == index);
		});
		
		return item;
	}
	
	public static List<ItemData> List { get; private set; }
}
}
