using System;

namespace MIRORIA.Net
{
	// チーム編成情報
	// チーム情報通知
	public class RocTeamList : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public RocTeamInfo[] TeamList { get; protected set; }

		public RocTeamList()
		{
		}

		/// <summary>
		/// A team exists only if it is listed and its state is not TEAM_NON.
		/// </summary>
		public bool IsExist(int teamNumber)
		{
			RocTeamInfo team = GetTeamInfoByTeamNumber(teamNumber);
			if(team == null)
			{
				return false;
			}
			return (team.State != (int)ServerDefine.TEAM_NON);
		}

		/// <summary>
		/// Returns the first match or null. TeamList must have been parsed before this is called.
		/// </summary>
		public RocTeamInfo GetTeamInfoByTeamNumber(int teamNumber)
		{
			foreach(RocTeamInfo team in TeamList)
			{
				if(team.TeamNumber == teamNumber)
				{
					return team;
				}
			}
			return null;
		}

		public void Parse( object[] obj )
		{
			ClassCode    = System.Convert.ToInt32( obj[0] );
			TeamList     = MsgPackHelper.ParseArrayList<RocTeamInfo>(obj[1] as object[]);
		}
	}
}
