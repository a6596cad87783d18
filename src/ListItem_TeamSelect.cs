/*
 * Fills one team row in a team-selection list: team name sprite, member count, plain stat values,
 * colour, badge and the first member's avatar, which loads asynchronously. A TeamNumber of -1
 * hides the team-name sprite. MoveIcon is hidden when the TeamInfo looked up for the team is in
 * the TEAM_PLAY state. A tap raises DidTapEvent, and OnClickTeamSkill calls OnTeamSkill, each with
 * the team number.
 */
using System;
using UnityEngine;

public class ListItem_TeamSelect : MCView
{
    public RadarChart_TeamStatus RadarChart;

    /// <summary>
    /// A plain delegate field, so assigning it replaces any earlier handler.
    /// </summary>
    public Action<int> OnTeamSkill;
    public event Action<int> DidTapEvent;

    MIRORIA.TeamEditData m_teamEditData;
    MIRORIA.TeamInfo m_teamInfo;

    public UnityEngine.Color[] TopColorList;
    public UnityEngine.Color[] BaseColorList;


    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    public void Init(MIRORIA.TeamEditData teamEditData)
    {
        m_teamEditData = teamEditData; 
        // Looked up once here and read at the end of Init for the play state.
        m_teamInfo = MIRORIA.TeamList.Get(m_teamEditData.TeamNumber);

        InitInternalLabel();
        InitInternalSprite();
        InitInternalSysFontLabel();

        if (m_teamEditData.TeamNumber == -1)
        {
            // 全軍ステータス
            Sprites["PGM_TeamName"].enabled = false;
        }
        else
        {
            Sprites["PGM_TeamName"].spriteName = string.Format("Team{0}_icon", m_teamEditData.TeamNumber + 1);
        }
        SysFontLabels["PGM_MemberCount"].Text = string.Format("編成人数{0}/5", m_teamEditData.MemberCount);
        Labels["PGM_HitPoint"].text = string.Format("{0}", m_teamEditData.LifeMax);
        Labels["PGM_Stamina"].text = string.Format("{0}", m_teamEditData.StaminaMax);
        Labels["PGM_Attack"].text = m_teamEditData.Attack.ToString();
        Labels["PGM_Deffence"].text = m_teamEditData.Defense.ToString();
        Labels["PGM_Move"].text = m_teamEditData.Move.ToString();
        Labels["PGM_Sarch"].text = m_teamEditData.Search.ToString();

        // Indexed directly by TeamNumber with no -1 check, unlike the team-name sprite above.
        Sprites["Top"].color = TopColorList[m_teamEditData.TeamNumber];
        Sprites["Sprite (TeamNom1)"].spriteName = "TeamNum" + (m_teamEditData.TeamNumber + 1);
        Sprites["Sprite (TeamNom1)"].color = TopColorList[m_teamEditData.TeamNumber];

        MIRORIA.OwnUnitData own = m_teamEditData.TeamMember[0];
        MIRORIAApp.UnitAssetManager.Load(own.AtlasName, (bundle, isError) =>
            {
                if(isError || bundle == null) { return; }
                // Skips the update when the row was destroyed before the atlas arrived.
                if(this == null) { return; }
                UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas>();
                
                Sprites["UnitAvator"].atlas = atlas;
                Sprites["UnitAvator"].spriteName = "avt";
            }
        );
		    Sprites["UnitBG"].spriteName = own.RaritySpriteName ;
        
        // MoveIcon is changed only in this state; otherwise it keeps the prefab's setting.
        if(m_teamInfo.Info.State == (int)MIRORIA.Net.ServerDefine.TEAM_PLAY)
        {
            Sprites["MoveIcon"].enabled = false;
        }
    }
    public void DidTapSelect()
    {
        if(DidTapEvent != null)
        {
            DidTapEvent(this.m_teamEditData.TeamNumber);
        }
    }
    void OnClickTeamSkill()
    {
        if(OnTeamSkill != null)
        {
            OnTeamSkill(this.m_teamEditData.TeamNumber);
        }
    }

}
