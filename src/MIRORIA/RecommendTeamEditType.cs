/*
 * Three recommended team edit modes: BP, SP or balance.
 */
namespace MIRORIA
{
	public enum RecommendTeamEditType
	{
		BP,
		SP,
		BALANCE,
	}
}
