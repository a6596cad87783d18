/*
 * Parses a class code at index 0 and, from index 1, an array of RocRecipeInfo records through
 * MsgPackHelper.ParseArrayList.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocRecipeList : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public RocRecipeInfo[] RecipeList { get;protected set; }

		#region IMsgPack implementation

		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			this.RecipeList = MsgPackHelper.ParseArrayList<RocRecipeInfo>(obj[1] as object[]);
		}

		#endregion
	}
}
