/*
 * Holds one recipe the player owns, either parsed from the server or built locally from a reward
 * item.
 */
using System;

namespace MIRORIA.Net
{
	public class RocRecipeInfo : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public int RecipeIndex { get; protected set; }
		public int RecipeId { get; protected set; }
		public int ResultCount0 { get; protected set; }
		public int ResultCount1 { get; protected set; }
		public int ResultCount2 { get; protected set; }
		public int GetTime { get; protected set; }

		public RocRecipeInfo()
		{
		}

		/// <summary>
		/// The local constructors fill only the index, id and a server-clock GetTime truncated to
		/// int. The result counts and ClassCode stay 0.
		/// </summary>
		public RocRecipeInfo(RocAddItemInfo info)
		{
			RecipeIndex = info.ItemIndex;
			RecipeId = info.ItemTemplateId;
			GetTime = (int)ElbeRix.Unity.MCSystem.GetUnixServerTime();
		}

		public RocRecipeInfo(RocPioneerEvaluationReward info)
		{
			RecipeIndex = info.ItemIndex;
			RecipeId = info.ItemTemplateId;
			GetTime = (int)ElbeRix.Unity.MCSystem.GetUnixServerTime();
		}

		public void Parse( object[] obj )
		{
			ClassCode       = System.Convert.ToInt32( obj[0] );
			RecipeIndex     = System.Convert.ToInt32( obj[1] );
			RecipeId        = System.Convert.ToInt32( obj[2] );
			ResultCount0    = System.Convert.ToInt32( obj[3] );
			ResultCount1    = System.Convert.ToInt32( obj[4] );
			ResultCount2    = System.Convert.ToInt32( obj[5] );
			GetTime   = System.Convert.ToInt32( obj[6] );
		}
	}
}
