/*
 * Holds a full team snapshot sent by the server: a name, one leader and four member slots,
 * combined stats, skill bonuses, a state and the map and timing of the current expedition. Parse
 * reads 48 positional values in a fixed order, and each unit slot takes four consecutive indices.
 * GetPioneerDelta works out expedition progress from State, StartDate, EndDate and EndDateReal.
 * SetMapTemplateId and UpdateFromTeamName change values locally, and the next Parse overwrites
 * them.
 */
using System;
using UnityEngine;
namespace MIRORIA.Net
{
	public class RocTeamInfo : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public int TeamNumber { get; protected set; }
		public string TeamName { get; protected set; }
		/// <summary>
		/// The leader slot uses the same four-field layout as each member slot, filled from obj[3]
		/// to obj[6].
		/// </summary>
		public int LeaderUnitIndex { get; protected set; }
		public int LeaderUnitStatusId { get; protected set; }
		public int LeaderUnitLooksId { get; protected set; }
		public int LeaderPerson { get; protected set; }
		/// <summary>
		/// Member slots 0 to 3 are filled in blocks of four: slot 0 from obj[7] to obj[10], and so
		/// on up to slot 3 at obj[19] to obj[22].
		/// </summary>
		public int MemberUnitIndex0 { get; protected set; }
		public int MemberUnitStatusId0 { get; protected set; }
		public int MemberUnitLooksId0 { get; protected set; }
		public int MemberPerson0 { get; protected set; }
		public int MemberUnitIndex1 { get; protected set; }
		public int MemberUnitStatusId1 { get; protected set; }
		public int MemberUnitLooksId1 { get; protected set; }
		public int MemberPerson1 { get; protected set; }
		public int MemberUnitIndex2 { get; protected set; }
		public int MemberUnitStatusId2 { get; protected set; }
		public int MemberUnitLooksId2 { get; protected set; }
		public int MemberPerson2 { get; protected set; }
		public int MemberUnitIndex3 { get; protected set; }
		public int MemberUnitStatusId3 { get; protected set; }
		public int MemberUnitLooksId3 { get; protected set; }
		public int MemberPerson3 { get; protected set; }
		public int LeaderPersonRatio { get; protected set; }
		/// <summary>
		/// Compared against ServerDefine.TEAM_PLAY and TEAM_WAIT in GetPioneerDelta, and against
		/// TEAM_NON when the team list checks whether a team exists.
		/// </summary>
		public int State { get; protected set; }
		public int ContinueCount { get; protected set; }
		public int TeamLifeNow { get; protected set; }
		public int TeamLifeMax { get; protected set; }
		public int TeamStamina { get; protected set; }
		public int TeamAttack { get; protected set; }
		public int TeamDefense { get; protected set; }
		public int TeamMove { get; protected set; }
		public int TeamSearch { get; protected set; }
		public int TeamLuck { get; protected set; }
		public int TeamCombination { get; protected set; }
		public int MapTemplateId { get; protected set; }
		/// <summary>
		/// StartDate and EndDate set the span that progress is measured over. EndDateReal caps the
		/// time fed into that ratio.
		/// </summary>
		public int StartDate { get; protected set; }
		public int EndDate { get; protected set; }
		public int EndDateReal { get; protected set; }
		public int PlusLifeSkill { get; protected set; }
		public int PlusStaminaSkill { get; protected set; }
		public int PlusAttackSkill { get; protected set; }
		public int PlusDefenseSkill { get; protected set; }
		public int PlusMoveSkill { get; protected set; }
		public int PlusSearchSkill { get; protected set; }
		public int PlusLuckSkill { get; protected set; }
		public int PlusCombinationSkill { get; protected set; }
		public int MapClearFlag { get; protected set; }

		public RocTeamInfo()
		{
		}

		/// <summary>
		/// Expedition progress from 0 to 1 between StartDate and EndDate. Only the playing and
		/// waiting (finished) states have progress, and every other state returns 0.
		/// </summary>
		public float GetPioneerDelta(ulong time)
		{
			if((State != (int)ServerDefine.TEAM_PLAY) &&
				(State != (int)ServerDefine.TEAM_WAIT))
			{
				return 0f;
			}
			// If EndDateReal is earlier than EndDate, progress stops short of 1. With Start 1000,
			// End 2000, EndDateReal 1500 and time 1800, the time is capped to 1500 and the result
			// is 0.5.
			if(time > (ulong)EndDateReal)
			{
				time = (ulong)EndDateReal;
			}
			ulong max = ((ulong)EndDate - (ulong)StartDate);
			// Prevents dividing by zero when EndDate equals StartDate.
			if(max <= 0)
			{
				return 0f;
			}
			// A time before the start gives 0 and keeps the unsigned subtraction below from
			// running.
			if(time < (ulong)StartDate)
			{
				return 0f;
			}
			ulong actTime = time - (ulong)StartDate;
			// With Start 1000, End 2000 and time 1250, the result is 250 / 1000 = 0.25.
			return Mathf.Clamp01( (float)actTime / (float)max );
		}

		/// <summary>
		/// Changes only the local copy, and the value lasts until the next Parse.
		/// </summary>
		public void SetMapTemplateId(int map_template_id)
		{
			MapTemplateId = map_template_id;
		}

		public void UpdateFromTeamName(string name)
		{
			TeamName = name;
		}

		/// <summary>
		/// Needs at least 48 elements. TeamName at index 2 must be a byte array, because a null
		/// from "as byte[]" makes GetString throw.
		/// </summary>
		public void Parse( object[] obj )
		{
			ClassCode               = System.Convert.ToInt32( obj[0] );
			TeamNumber              = System.Convert.ToInt32( obj[1] );
			TeamName                = System.Text.Encoding.UTF8.GetString(obj[2] as byte[]);
			LeaderUnitIndex         = System.Convert.ToInt32( obj[3] );
			LeaderUnitStatusId      = System.Convert.ToInt32( obj[4] );
			LeaderUnitLooksId       = System.Convert.ToInt32( obj[5] );
			LeaderPerson            = System.Convert.ToInt32( obj[6] );
			MemberUnitIndex0        = System.Convert.ToInt32( obj[7] );
			MemberUnitStatusId0     = System.Convert.ToInt32( obj[8] );
			MemberUnitLooksId0      = System.Convert.ToInt32( obj[9] );
			MemberPerson0           = System.Convert.ToInt32( obj[10] );
			MemberUnitIndex1        = System.Convert.ToInt32( obj[11] );
			MemberUnitStatusId1     = System.Convert.ToInt32( obj[12] );
			MemberUnitLooksId1      = System.Convert.ToInt32( obj[13] );
			MemberPerson1           = System.Convert.ToInt32( obj[14] );
			MemberUnitIndex2        = System.Convert.ToInt32( obj[15] );
			MemberUnitStatusId2     = System.Convert.ToInt32( obj[16] );
			MemberUnitLooksId2      = System.Convert.ToInt32( obj[17] );
			MemberPerson2           = System.Convert.ToInt32( obj[18] );
			MemberUnitIndex3        = System.Convert.ToInt32( obj[19] );
			MemberUnitStatusId3     = System.Convert.ToInt32( obj[20] );
			MemberUnitLooksId3      = System.Convert.ToInt32( obj[21] );
			MemberPerson3           = System.Convert.ToInt32( obj[22] );
			LeaderPersonRatio       = System.Convert.ToInt32( obj[23] );
			State                   = System.Convert.ToInt32( obj[24] );
			ContinueCount           = System.Convert.ToInt32( obj[25] );
			TeamLifeNow             = System.Convert.ToInt32( obj[26] );
			TeamLifeMax             = System.Convert.ToInt32( obj[27] );
			TeamStamina             = System.Convert.ToInt32( obj[28] );
			TeamAttack              = System.Convert.ToInt32( obj[29] );
			TeamDefense             = System.Convert.ToInt32( obj[30] );
			TeamMove                = System.Convert.ToInt32( obj[31] );
			TeamSearch              = System.Convert.ToInt32( obj[32] );
			TeamLuck                = System.Convert.ToInt32( obj[33] );
			TeamCombination         = System.Convert.ToInt32( obj[34] );
			MapTemplateId           = System.Convert.ToInt32( obj[35] );
			StartDate               = System.Convert.ToInt32( obj[36] );
			EndDate                 = System.Convert.ToInt32( obj[37] );
			EndDateReal             = System.Convert.ToInt32( obj[38] );
			PlusLifeSkill           = System.Convert.ToInt32( obj[39] );
			PlusStaminaSkill        = System.Convert.ToInt32( obj[40] );
			PlusAttackSkill         = System.Convert.ToInt32( obj[41] );
			PlusDefenseSkill        = System.Convert.ToInt32( obj[42] );
			PlusMoveSkill           = System.Convert.ToInt32( obj[43] );
			PlusSearchSkill         = System.Convert.ToInt32( obj[44] );
			PlusLuckSkill           = System.Convert.ToInt32( obj[45] );
			PlusCombinationSkill    = System.Convert.ToInt32( obj[46] );
			MapClearFlag            = System.Convert.ToInt32( obj[47] );
		}
	}
}
