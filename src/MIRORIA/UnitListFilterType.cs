/*
 * Unit list filters by team, attribute, skill type or equipment state.
 */
namespace MIRORIA
{
	public enum UnitListFilterType
	{
		ALL,
		TEAM1,
		TEAM2,
		TEAM3,
		BATTLE_ATTRIBUTE,
		SEARCH_ATTRIBUTE,
		MOVE_ATTRIBUTE,
		SKILL_BATTLE,
		SKILL_SEARCH,
		SKILL_MOVE,
		EQUIPMENT_YES,
		EQUIPMENT_NO,
	}
}
