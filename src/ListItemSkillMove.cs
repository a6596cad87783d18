/*
 * One row of the skill dialog. Init shows the unit name and leader or team icon. It then fills the
 * fixed skill slots in order: first the unit's open active skills, then the active skill of its
 * equipment. Each skill shows how many times it fired, looked up in the team's activation records.
 * If no slot gets filled, an alert is shown instead. The avatar atlas loads in the background, and
 * the flag set in OnDestroy keeps the callback from touching a destroyed row.
 */
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;
using System;


public class ListItemSkillMove : MonoBehaviour {
    public GameObject goNoSkill;
    public UISysFontLabel labelUnitName;
    public UISysFontLabel labelAlert;
    public UISprite spriteLeaderIcon;
    public UISprite spriteLeaderIcon2;
    public UISprite spriteUnitRarityIcon;
    public UISprite spriteUnitAvator;
    //上から順に
    public SkillUnitData[] skills;

    /// <summary>
    /// Set in OnDestroy and checked in the LoadAtlas callback before it writes to the sprite.
    /// </summary>
    bool bDestroy = false;

    void OnDestroy () {
        this.bDestroy = true;
    }

    #region public methods

    public void Init ( TeamInfo team, OwnUnitData unit ) {
        labelUnitName.Text = unit.Name;
        // For a non-leader the first icon is hidden and the second shows the team number counted
        // from 1, e.g. team 0 gives "Team1_icon". A leader keeps the prefab's icon state.
        if ( !unit.IsLeader() ) {
            spriteLeaderIcon.enabled = false;
            spriteLeaderIcon2.spriteName = string.Format( "Team{0}_icon", ( team.Info.TeamNumber + 1 ) );
        }

        // Every slot is hidden first, so slots that get no skill stay hidden.
        foreach ( SkillUnitData data in skills ) {
            data.goRoot.SetActive( false );
        }

        Tm_skill_info skill_info = MIRORIAApp.ItemTemplateManager.Get<Tm_skill_info>();

        int skillIndex = 0;
        // The unit has three skill positions, 0 to 2. The loop stops early once every slot is
        // used.
        for ( int i = 0; i < 3; i++ ) {
            if ( skillIndex >= skills.Length ) {   //シート処理上限以上は数え終わってます
                break;
            }
            if ( !unit.IsSkillOpen( i ) ) {    //開放条件に達してないのでスキップ
                continue;
            }
            int skillId = unit.GetSkill( i );    //スキル無しだからスキップ
            if ( skillId == 0 ) {
                continue;
            }
            Tm_skill_info_list skillTemplate = skill_info.GetDataFromSkillID( skillId );
            if ( skillTemplate == null ) {     //スキルが呼べないからスキップ
                continue;
            }
            if ( skillTemplate.IsEmpty ) {     //スキル無しだからスキップ
                continue;
            }
            if ( !skillTemplate.IsActiveSkill ) {  //アクティブスキルじゃないのでスキップ
                continue;
            }

            // skillIndex advances only when a skill is shown, so skipped positions leave no gaps.
            // If only position 2 passes, it goes into slot 0. Weapon id 0 and the position number
            // mark this as a unit skill in the records.
            SetSkill( skillIndex++, skillTemplate, GetActivateCount( team, unit.UnitIndex, skillId, 0, i ) );
        }

        //装備のスキルも数える
        if ( skillIndex < skills.Length && unit.EquipData != null && unit.EquipData.SkillInfo != null  //装備スキル可能?
            && !unit.EquipData.SkillInfo.IsEmpty && unit.EquipData.SkillInfo.IsActiveSkill ) {    //アクティブスキルのみ対応
            // The equipment skill is looked up with the equipment ID as weapon id and skill number
            // 0. It takes the next free slot only if one is left.
            SetSkill( skillIndex++, unit.EquipData.SkillInfo, GetActivateCount( team, unit.UnitIndex, unit.EquipData.SkillInfo.skill_id, unit.EquipData.ID, 0 ) );
        }

        //スキル持ってないから持ってないよアラートを表示
        if ( skillIndex == 0 ) {
            labelAlert.Text = Localization.Localize( "PIONEER_042" );
            goNoSkill.SetActive( true );
        }

        spriteUnitRarityIcon.spriteName = "charaBG" + unit.Rarity.ToString( "D3" );

        LoadAtlas( unit.ID );
    }

    #endregion

    #region private methods

    void SetSkill ( int index, Tm_skill_info_list skillTemplate, int activateCount ) {
        // An out-of-range index is ignored.
        if ( index >= skills.Length ) {
            return;
        }

        SkillUnitData data = skills[index];

        data.spriteRarity.spriteName = skillTemplate.RaritySpriteName;
        data.labelSkillName.Text = skillTemplate.SkillName;
        // The count is inserted into a localized format string.
        data.labelSkillCount.Text = string.Format( Localization.Localize( "PIONEER_040" ), activateCount );
        data.goRoot.SetActive( true );
    }

    //対象者が保持している特定のスキルの発動回数を調べる
    int GetActivateCount ( TeamInfo team, int unitIndex, int skillId, int weaponId, int skillNo ) {
        // A record matches only when unit index, skill id, weapon id and skill number all agree.
        // Array.Find returns the first such record.
        RocPioneerActivateSkillInfo skillInfo = Array.Find<RocPioneerActivateSkillInfo>( team.PioneerActivateSkillInfos, p => p.UnitIndex == unitIndex && p.SkillId == skillId && p.WeaponId == weaponId && p.SkillNo == skillNo );
        if ( skillInfo == null ) {  //見つからなかったら発動してないという事
            return 0;
        }

        return skillInfo.SkillCount;
    }

    void LoadAtlas ( int unit_id ) {
        // The avatar bundle path is "unit/" plus the unit id in hex, and the sprite has the same
        // hex name.
        string strId = unit_id.ToString( "x8" );
        MIRORIAApp.IconAssetManager.Load( "unit/" + strId, ( bundle, isError ) => {
            if ( isError || bundle == null ) {
                return;
            }

            if ( this.bDestroy ) {
                return;
            }

            spriteUnitAvator.atlas = ( bundle as GameObject ).GetComponent<UIAtlas>();
            spriteUnitAvator.spriteName = strId;

        } );
    }

    #endregion
}

[Serializable]
public class SkillUnitData {
    public GameObject goRoot;
    public UISprite spriteRarity;
    public UISysFontLabel labelSkillName;
    public UISysFontLabel labelSkillCount;
}
