/*
 * Picks a recommended five-unit team from units on the given team or on no team. TeamEdit is the
 * quick path: it sorts candidates by the chosen metric, takes the first five and hands them to
 * didEnd. ThreadWork is the exhaustive path: it fixes each unit in slot 0, and AddMember
 * recursively fills the other slots with unit combinations. UpdateMember keeps the best team
 * according to IsExcellTeam. All of these share m_unitList, m_teamMember as the scratch slots and
 * m_teamEditData as the best team so far. TeamEdit must set the type and slots before the search
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace MIRORIA
{
    public class RecommendTeamEdit : MonoBehaviour
    {
        Action<OwnUnitData[]> m_didEnd;
        Thread m_thread;

        int m_limitCount;
        List<OwnUnitData> m_unitList;
        OwnUnitData[] m_teamMember;
        TeamEditData m_teamEditData;
        RecommendTeamEditType m_type;

        public RecommendTeamEdit()
        {
            // Caps how many slots AddMember fills before scoring a team.
            m_limitCount = 5;
        }

        public void Init(int teamNumber)
        {
            m_unitList = new List<OwnUnitData>();

            // Teamの判別
            foreach(OwnUnitData unitData in UnitList.List)
            {
                // Units with no team fall through and are added with the target team's units;
                // units on other teams are skipped.
                if(unitData.TeamNumber == -1)
                {
                    // TeamNumber == -1 は、編成から外されているUnit
                }
                else if(unitData.TeamNumber != teamNumber)
                {
                    continue;
                }

                m_unitList.Add(unitData);
            }

            // Sorts by m_type, so the type must be set before Init, as TeamEdit does.
            m_unitList.Sort(
                (i, j) =>
                    {
                        return Sort(m_type, i, j);
                    }
            );
        }
        /// <summary>
        /// Descending comparator: for BP 30 against 50 it returns 20, which puts the 50 unit first.
        /// Ties, and any type other than BP or SP, fall back to BALANCE descending.
        /// </summary>
        public int Sort(RecommendTeamEditType type, OwnUnitData unit0, OwnUnitData unit1)
        {
            int ret = 0;
            if(type == RecommendTeamEditType.BP)
            {
                ret = unit1.BP - unit0.BP;
            }
            else if(type == RecommendTeamEditType.SP)
            {
                ret = unit1.SP - unit0.SP;
            }
            if(ret != 0)
            {
                return ret;
            }

            return unit1.BALANCE - unit0.BALANCE;
        }
        public OwnUnitData[] TeamEdit(int teamNumber, RecommendTeamEditType type, Action<OwnUnitData[]> didEnd = null)
        {
            m_type = type;

            // Always five slots; with fewer candidates the trailing slots stay null.
            m_teamMember = new OwnUnitData[5];

            m_didEnd = didEnd;

            Init(teamNumber);


            int index = 0;
            foreach(OwnUnitData unitData in m_unitList)
            {
                if(index >= 5)
                {
                    break;
                }
                m_teamMember[index] = unitData;
                index++;
            }
            if(m_didEnd != null)
            {
                m_didEnd(m_teamMember);
            }

            // The team is handed over only through didEnd.
            return null;
        }
        /// <summary>
        /// Linear scan over the filled slots; it lets AddMember avoid placing the same unit twice.
        /// </summary>
        public OwnUnitData GetMemberFromUnitIndex(int unitIndex)
        {
            foreach(OwnUnitData unitData in m_teamMember)
            {
                if(unitData == null)
                {
                    continue;
                }
                if(unitData.UnitIndex != unitIndex)
                {
                    continue;
                }
                return unitData;
            }

            return null;
        }
        /// <summary>
        /// index is the slot to fill and level is the first list position to try. A team is scored
        /// only when index reaches the unit count or the limit. Deeper slots start after the
        /// previous pick, so slots 1 onward hold units in list order. Example with units A,B,C and
        /// A fixed in slot 0: A is skipped as already placed, B then C fill slots 1 and 2, and
        /// index 3 reaches the count, which scores A,B,C.
        /// </summary>
        public void AddMember(int index, int level)
        {
            if(index >= m_unitList.Count)
            {
                UpdateMember();
                return;
            }

            if(index >= m_limitCount)
            {
                UpdateMember();
                return;
            }

            for(int i = level; i < m_unitList.Count; i++)
            {
                OwnUnitData unit = m_unitList[i];

                if(GetMemberFromUnitIndex(unit.UnitIndex) != null)
                {
                    continue;
                }
                m_teamMember[index] = unit;
                AddMember(index + 1, i + 1);
                // Clears the slot after returning so later siblings see it as free.
                m_teamMember[index] = null;
            }
        }
        public void UpdateMember()
        {
            TeamEditData teamEditData = new TeamEditData(0, m_teamMember);
            if(m_teamEditData != null)
            {
                // A new team replaces the stored one only when strictly better, so on ties the
                // earliest team found stays; the first scored team is always kept.
                if(IsExcellTeam(m_type, teamEditData, m_teamEditData) == false)
                {
                    return;
                }
            }

            m_teamEditData = teamEditData;
        }

        /// <summary>
        /// Compares first on the m_type field's metric, then on the remaining metrics in BP, SP,
        /// BALANCE order. It returns false when every metric is equal. E.g. for SP with equal SP, a
        /// BP of 10 against 8 gives true.
        /// </summary>
        private bool IsExcellTeam(RecommendTeamEditType type, TeamEditData teamA, TeamEditData teamB)
        {
            if(m_type == RecommendTeamEditType.BP)
            {
                if(teamA.BPRecommend > teamB.BPRecommend)
                {
                    return true;
                }
                else if(teamA.BPRecommend < teamB.BPRecommend)
                {
                    return false;
                }
            }
            else if(m_type == RecommendTeamEditType.SP)
            {
                if(teamA.SPRecommend > teamB.SPRecommend)
                {
                    return true;
                }
                else if(teamA.SPRecommend < teamB.SPRecommend)
                {
                    return false;
                }
            }
            else if(m_type == RecommendTeamEditType.BALANCE)
            {
                if(teamA.BALANCERecommend > teamB.BALANCERecommend)
                {
                    return true;
                }
                else if(teamA.BALANCERecommend < teamB.BALANCERecommend)
                {
                    return false;
                }
            }

            if(type != RecommendTeamEditType.BP)
            {
                if(teamA.BPRecommend > teamB.BPRecommend)
                {
                    return true;
                }
                else if(teamA.BPRecommend < teamB.BPRecommend)
                {
                    return false;
                }
            }
            if(type != RecommendTeamEditType.SP)
            {
                if(teamA.SPRecommend > teamB.SPRecommend)
                {
                    return true;
                }
                else if(teamA.SPRecommend < teamB.SPRecommend)
                {
                    return false;
                }
            }

            if(type != RecommendTeamEditType.BALANCE)
            {
                if(teamA.BALANCERecommend > teamB.BALANCERecommend)
                {
                    return true;
                }
                else if(teamA.BALANCERecommend < teamB.BALANCERecommend)
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Shows the loading view for the whole search. It then reports the best team's members, or
        /// null when no team was scored.
        /// </summary>
        void ThreadWork()
        {
            View_NowLoading.SharedInstance.IsDisp = true;

            for(int index = 0; index < m_unitList.Count; index++)
            {
                // Pauses briefly between outer iterations.
                Thread.Sleep(1);

                m_teamMember[0] = m_unitList[index];
                AddMember(1, 0);
                m_teamMember[0] = null;
            }

            if(m_didEnd != null)
            {
                if(m_teamEditData != null)
                {
                    m_didEnd(m_teamEditData.TeamMember);
                }
                else
                {
                    m_didEnd(null);
                }
            }

            View_NowLoading.SharedInstance.IsDisp = false;
        }
        /// <summary>
        /// Aborts the worker thread, if one is running, when the application quits.
        /// </summary>
        void OnApplicationQuit()
        {
            if(m_thread != null)
            {
                m_thread.Abort();
                m_thread = null;
            }
        }
    }
}
