/*
 * Unit list display modes; None is zero, followed by rank, detail, skill and equip.
 */
namespace MIRORIA
{
	public enum UnitListDispMode
	{
		None,
		Rank,
		Detail,
		Skill,
		Equip,
	}
}
