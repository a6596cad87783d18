/// <summary>
/// チームの状態(RocTeamInfo.State)。ServerDefine.TEAM_PLAY / TEAM_STAND
/// </summary>
public enum TeamInfoState
{
	PIONEERING	= 2,	// 探検中
	WAIT		= 1,	// 待機(pioneer_end で帰還済み)
}
