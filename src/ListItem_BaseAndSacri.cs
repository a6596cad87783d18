/*
 * Draws one row with two halves, the base unit and the sacrificed unit, each showing an avatar, a
 * name, rarity and one chosen skill. Init fills each half independently, and a null unit hides all
 * six widgets of that half. Taps on the two set buttons are forwarded through the DidTapBase and
 * DidTapSacri delegates, which the owner assigns and which are cleared on destroy. BaseSelect and
 * SacriSelect only switch the selection frames on; nothing here switches them off.
 */
using UnityEngine;
using MIRORIA;

public class ListItem_BaseAndSacri : MCView
{
    /// <summary>
    /// Assigned by the owner after creation; while null, a tap on the base button does nothing.
    /// </summary>
    public System.Action DidTapBase;
    public System.Action DidTapSacri;

    override protected void OnDestroy()
    {
        // Clearing both delegates drops the references to the owner's handlers before the base
        // class tears down the view.
        DidTapBase = null;
        DidTapSacri = null;
        base.OnDestroy();
    }

    /// <summary>
    /// Init must run first, because it fills the Sprites, Buttons and SysFontLabels tables that
    /// every other method here indexes.
    /// </summary>
    public void Init(OwnUnitData baseUnit, int baseSkillIndex, OwnUnitData sacriUnit, int sacriSkillIndex)
    {
        InitInternalSprite();
        InitInternalButton();
        InitInternalSysFontLabel();

        if(baseUnit != null)
        {
            // The avatar atlas loads asynchronously, so the avatar sprite is set after Init
            // returns, while the name and rarity sprites below are set at once.
            MIRORIAApp.UnitAssetManager.Load(baseUnit.AtlasName, (bundle, isError) => {
                if (  isError
                   || bundle == null ) {
                    return;
                }
                // If the row was destroyed before loading finished, Unity's destroyed-object
                // equality makes this null, and the callback stops here.
                if (this == null) {
                    return;
                }
                UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas>();
                Sprites["Base_UnitAvator"].atlas = atlas;
                // Every unit atlas is expected to contain a sprite named "avt" for the avatar.
                Sprites["Base_UnitAvator"].spriteName = "avt";
            });
            Sprites["Base_RarityIcon"].spriteName = baseUnit.RaritySpriteName;
            SysFontLabels["Base_UnitName"].Text = baseUnit.Name;
            Sprites["Base_Rarity"].spriteName = baseUnit.RaritySpriteNameIcon;
            var baseSkill = baseUnit.GetSkillInfo(baseSkillIndex);
            // An index with no skill leaves the skill name and skill rarity unchanged, while the
            // rest of the half is still filled.
            if(baseSkill != null)
            {
                SysFontLabels["Base_SKillName"].Text = baseSkill.SkillName;
                Sprites["Base_SkillRarity"].spriteName = baseSkill.RaritySpriteName;
            }
        }
        else
        {
            // The GameObjects are hidden rather than having their text cleared, so an empty half
            // shows nothing.
            SysFontLabels["Base_UnitName"].gameObject.SetActive(false);
            SysFontLabels["Base_SKillName"].gameObject.SetActive(false);
            Sprites["Base_Rarity"].gameObject.SetActive(false);
            Sprites["Base_UnitAvator"].gameObject.SetActive(false);
            Sprites["Base_RarityIcon"].gameObject.SetActive(false);
            Sprites["Base_SkillRarity"].gameObject.SetActive(false);
        }

        if(sacriUnit != null)
        {
            MIRORIAApp.UnitAssetManager.Load(sacriUnit.AtlasName, (bundle, isError) => {
                if (  isError
                   || bundle == null ) {
                    return;
                }
                if (this == null) {
                    return;
                }
                UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas>();
                Sprites["Sacri_UnitAvator"].atlas = atlas;
                Sprites["Sacri_UnitAvator"].spriteName = "avt";
            });
            Sprites["Sacri_RarityIcon"].spriteName = sacriUnit.RaritySpriteName;
            SysFontLabels["Sacri_UnitName"].Text = sacriUnit.Name;
            Sprites["Sacri_Rarity"].spriteName = sacriUnit.RaritySpriteNameIcon;
            var sacriSkill = sacriUnit.GetSkillInfo(sacriSkillIndex);
            if(sacriSkill != null)
            {
                SysFontLabels["Sacri_SKillName"].Text = sacriSkill.SkillName;
                Sprites["Sacri_SkillRarity"].spriteName = sacriSkill.RaritySpriteName;
            }
        }
        else
        {
            SysFontLabels["Sacri_UnitName"].gameObject.SetActive(false);
            SysFontLabels["Sacri_SKillName"].gameObject.SetActive(false);
            Sprites["Sacri_Rarity"].gameObject.SetActive(false);
            Sprites["Sacri_UnitAvator"].gameObject.SetActive(false);
            Sprites["Sacri_RarityIcon"].gameObject.SetActive(false);
            Sprites["Sacri_SkillRarity"].gameObject.SetActive(false);
        }

        Buttons["BaseSet"].target = gameObject;
        // The buttons call these methods by name on this GameObject, so the method names must
        // match these strings.
        Buttons["BaseSet"].functionName = "DidTapBaseButton";
        Buttons["SacriSet"].target = gameObject;
        Buttons["SacriSet"].functionName = "DidTapSacriButton";
    }


    public void BaseSelect()
    {
        Sprites["Base_Select"].gameObject.SetActive(true);
    }

    public void SacriSelect()
    {
        Sprites["Sacri_Select"].gameObject.SetActive(true);
    }


    public void DidTapBaseButton()
    {
        if(DidTapBase != null)
        {
            DidTapBase();
        }
    }

    public void DidTapSacriButton()
    {
        if(DidTapSacri != null)
        {
            DidTapSacri();
        }
    }
}
