/*
 * Stores the player's recipes from server records in one dictionary keyed by recipe index. The
 * static methods act on the instance that Init creates, so Init must run first. GetByRecipeId
 * scans for a recipe id because the key is the index.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using MIRORIA;
using MIRORIA.Net;

namespace MIRORIA
{
	public class RecipeInfo
	{
		public RocRecipeInfo Ro { get; private set; }
		
		public RecipeInfo(RocRecipeInfo _info)
		{
			Ro = _info;
		}
	}
	
	public class RecipeList
	{
		static RecipeList _instance;
		Dictionary<int, RecipeInfo> infos = new Dictionary<int, RecipeInfo>();
		
		public static void Init()
		{
			_instance = new RecipeList();
		}
		public RecipeList()
		{
			
		}
		
		public static void SetRecipeInfo(RocRecipeInfo info)
		{
			_instance._SetRecipeInfo(info);
		}
		public static void SetRecipeInfo(RocRecipeInfo[] _infos)
		{
			foreach(RocRecipeInfo info in _infos)
			{
				_instance._SetRecipeInfo(info);
			}
		}
		
		public static void SetRecipeList(RocRecipeList list)
		{
			foreach(RocRecipeInfo info in list.RecipeList)
			{
				_instance._SetRecipeInfo(info);
			}
		}
		
		public static RecipeInfo[] GetAll()
		{
			return _instance.infos.Values.ToArray();
		}
		
		public static RecipeInfo GetByRecipeId(int recipe_id)
		{
			foreach(RecipeInfo info in _instance.infos.Values)
			{
				if(info.Ro.RecipeId == recipe_id) return info;
			}
			return null;
		}
		
		void _SetRecipeInfo(RocRecipeInfo _info)
		{
			// A record with an existing index replaces the old entry.
			infos[_info.RecipeIndex] = new RecipeInfo(_info);
		}
	}
}
