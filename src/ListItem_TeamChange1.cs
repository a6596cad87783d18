/*
 * Fills one team row in a team-change list from a TeamEditData: team colour and number badge,
 * member count, and each stat with its signed bonus. TeamNumber -1 marks an all-army row, which
 * keeps its current colours and hides the team-name sprite. The first member's avatar atlas loads
 * asynchronously, while the rarity background is set at once. A tap raises DidTapEvent with the
 * team number.
 */
using System;
using UnityEngine;

public class ListItem_TeamChange1 : MCView
{
    /// <summary>
    /// Indexed by TeamNumber, so it needs at least as many entries as the highest team number plus
    /// one.
    /// </summary>
    public UnityEngine.Color[] ColorList;

    public event Action<int> DidTapEvent;

    MIRORIA.TeamEditData m_teamEditData;
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    public void Init(MIRORIA.TeamEditData teamEditData)
    {
        m_teamEditData = teamEditData;

        InitInternalLabel();
        InitInternalSprite();
        InitInternalSysFontLabel();

        // TeamNumber indexes ColorList only for a real team; the all-army row (-1) keeps its
        // current colours.
        if (m_teamEditData.TeamNumber != -1)
        {
            Sprites["Top"].color = ColorList[m_teamEditData.TeamNumber];
        }
        // Badges are 1-based, so team 0 uses "TeamNum1" and the all-army row gets "TeamNum0".
        Sprites["Sprite (TeamNom1)"].spriteName = "TeamNum" + (m_teamEditData.TeamNumber+1);
        if (m_teamEditData.TeamNumber != -1)
        {
            Sprites["Sprite (TeamNom1)"].color = ColorList[m_teamEditData.TeamNumber];
        }
        if (m_teamEditData.TeamNumber == -1)
        {
            // 全軍ステータス
            Sprites["PGM_TeamName"].enabled = false;
        }
        else
        {
            Sprites["PGM_TeamName"].spriteName = string.Format("Team{0}_icon", m_teamEditData.TeamNumber+1);
        }

        SysFontLabels["PGM_MemberCount"].Text = string.Format("編成人数{0}/5", m_teamEditData.MemberCount);
        Labels["PGM_HitPoint"].text = m_teamEditData.LifeMax.ToString();
        // The format puts positive and zero values in the first section and negative values in the
        // second: 12 shows "(+12)", 0 shows "(+0)" and -3 shows "(-3)".
        Labels["PGM_HitPointAdd"].text = m_teamEditData.LifeMaxAdd.ToString("(+0);(-0)");
        Labels["PGM_Stamina"].text = m_teamEditData.StaminaMax.ToString();
        Labels["PGM_StaminaAdd"].text = m_teamEditData.StaminaMaxAdd.ToString("(+0);(-0)");

        Labels["PGM_Attack"].text = m_teamEditData.Attack.ToString();
        Labels["PGM_AttackAdd"].text = m_teamEditData.AttackAdd.ToString("(+0);(-0)");
        Labels["PGM_Deffence"].text = m_teamEditData.Defense.ToString();
        Labels["PGM_DeffenceAdd"].text = m_teamEditData.DefenseAdd.ToString("(+0);(-0)");
        Labels["PGM_Move"].text = m_teamEditData.Move.ToString();
        Labels["PGM_MoveAdd"].text = m_teamEditData.MoveAdd.ToString("(+0);(-0)");
        Labels["PGM_Sarch"].text = m_teamEditData.Search.ToString();
        Labels["PGM_SarchAdd"].text = m_teamEditData.SearchAdd.ToString("(+0);(-0)");

        // The first slot must be filled; its unit supplies the avatar and background.
        MIRORIA.OwnUnitData own = m_teamEditData.TeamMember[0];
        MIRORIAApp.UnitAssetManager.Load(own.AtlasName, (bundle, isError) =>
            {
                if(isError || bundle == null) { return; }
                // Unity's overloaded null check catches a row destroyed before the load finished.
                if(this == null) { return; }
                UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas>();
                
                Sprites["UnitAvator"].atlas = atlas;
                Sprites["UnitAvator"].spriteName = "avt";


            }
        );
        // Set right away, so the background shows before the avatar arrives.
        Sprites["UnitBG"].spriteName = own.RaritySpriteName;
    }
    public void DidTapSelect()
    {
        if(DidTapEvent != null)
        {
            DidTapEvent(this.m_teamEditData.TeamNumber);
        }
    }
}
