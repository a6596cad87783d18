/*
 * Shows one team's state on the result screen: team number sprite, stamina, current and maximum
 * HP, and the leader's rarity background. The leader's avatar loads in the background and becomes
 * visible only once its atlas arrives.
 */
using UnityEngine;
using MIRORIA;


public class PioneerResultUnitStatus : MonoBehaviour {
    public UISprite spriteTeamNo;
    public UISprite spriteUnitAvator;
    public UISprite spriteRarityIcon;
    public UILabel labelHp;
    public UILabel labelStamina;

    #region public methods

    public void Init ( MIRORIA.TeamInfo info ) {
        // The team number sprite counts from 1, e.g. team 0 uses "TeamNum1".
        spriteTeamNo.spriteName = "TeamNum" + ( info.Info.TeamNumber + 1 );

        labelStamina.text = info.TeamStamina.ToString();

        if ( info.TeamLifeNow <= 0 ) {
            // HP of zero or below is wrapped in color tags so it shows red, giving text such as
            // "[ff0000]-3[-]/120" once the maximum is added.
            labelHp.text = "[ff0000]" + info.TeamLifeNow + "[-]";
        }
        else {
            labelHp.text = info.TeamLifeNow.ToString();
        }

        labelHp.text += "/" + info.PioneerTeamLifeMax;

        OwnUnitData leader = UnitList.GetDataFromUnitIndex( info.Info.LeaderUnitIndex );
        if ( leader == null ) {
            // With no leader found, the rarity background is hidden, but the avatar load still
            // runs with the looks id.
            spriteRarityIcon.enabled = false;
        }
        else {
            spriteRarityIcon.spriteName = "charaBG" + leader.Rarity.ToString( "d3" );
        }

        LoadAvator( info.Info.LeaderUnitLooksId );
    }

    #endregion

    #region private methods

    private void LoadAvator ( int looksId ) {
        // Hidden until the atlas is set, so a failed load or a bundle without a UIAtlas leaves it
        // hidden.
        spriteUnitAvator.enabled = false;

        MIRORIAApp.UnitAssetManager.Load( looksId.ToString( "x8" ), ( bundle, isError ) => {
            if ( bundle == null || isError ) {
                return;
            }

            UIAtlas atlas = ( bundle as GameObject ).GetComponent<UIAtlas>();
            if ( atlas == null ) {
                return;
            }

            spriteUnitAvator.atlas = atlas;
            spriteUnitAvator.spriteName = "avt";
            spriteUnitAvator.enabled = true;
        } );
    }

    #endregion
}
