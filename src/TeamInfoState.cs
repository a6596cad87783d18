/// <summary>
/// チームの状態(RocTeamInfo.State)。ServerDefine.TEAM_PLAY / TEAM_WAIT
/// </summary>
public enum TeamInfoState
{
	PIONEERING	= 2,	// 探検中
	WAIT		= 3,	// 探検終了、結果待ち
}
