/// <summary>
/// マップ上のチームの状態。RocTeamInfo.State (int) と比べるので定数で持つ
/// </summary>
public class TeamStateType
{
	public const int None		= 0;	// 待機(ServerDefine.TEAM_NON)
	public const int Search		= 2;	// 探検中(TEAM_PLAY)
	public const int Returning	= 3;	// 帰還中(TEAM_WAIT)
}
