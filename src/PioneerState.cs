/// <summary>
/// 探検の状態。RocTeamInfo.State (int) と比べるので定数で持つ
/// </summary>
public class PioneerState
{
	public const int Play	= 2;	// 探検中(ServerDefine.TEAM_PLAY)
	public const int End	= 3;	// 探検終了(TEAM_WAIT)
}
