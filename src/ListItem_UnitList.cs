/*
 * A list row that shows one owned unit, switching between rank, skill, equip and detail views.
 * Init stores the unit and its index, prepares the view lookups and calls UpdateDisp. UpdateDisp
 * fills the common header, starts the avatar atlas load, leaves only the root for the chosen mode
 * active and runs that mode's fill method. Taps reach this object through button function names
 * and go out through DidTapEvent, DidTapIcon or the equip-change callback, each passing this row
 * so the owner can read UnitData and ItemIndex. Helper methods let owning screens add a sub-menu,
 * a cost, skill cursors, a blackout and a team number.
 */
using UnityEngine;
using MiniJSON;
using System;
using MIRORIA.Net;
using MIRORIA;

public class ListItem_UnitList : MCView {
    public GameObject RootDetail;
    public GameObject RootRank;
    public GameObject RootSkill;
    public GameObject RootEquip;
    public GameObject[] RootSkillList;
    public AudioClip SESelect;
    /// <summary>
    /// Set only by EquipChange; a later call replaces the earlier callback.
    /// </summary>
    private System.Action<ListItem_UnitList> m_didEquipChange;

    public event System.Action<ListItem_UnitList> DidTapEvent;
    public event System.Action<ListItem_UnitList> DidTapIcon;

    /// <summary>
    /// Clears both tap events before the base teardown, so the row stops holding references to
    /// their handlers.
    /// </summary>
    protected override void OnDestroy() {
        DidTapEvent = null;
        DidTapIcon = null;
        base.OnDestroy();
    }

    private OwnUnitData m_unit;
    private int m_itemIndex;
    private bool b_open = false;
    private Vector2 m_dragDelta;
    /// <summary>
    /// With a null unit only the unit and index are stored and nothing is drawn, so UnitData
    /// returns null. The lookup setup runs before UpdateDisp, which reads those lookups.
    /// </summary>
    public void Init(OwnUnitData unit, UnitListDispMode mode = UnitListDispMode.Rank, int itemIndex = 0) {
        m_unit = unit;
        m_itemIndex = itemIndex;
        if (unit == null) {
            return;
        }
        InitInternalLabel();
        InitInternalSprite();
        InitInternalButton();
        InitInternalSysFontLabel();
        UpdateDisp(mode);
    }

    /// <summary>
    /// Needs a non-null unit. It can be called again to switch modes: each call sets the common
    /// parts again and toggles the four roots so only the one matching mode is active, skipping any
    /// root left unassigned.
    /// </summary>
    public void UpdateDisp(UnitListDispMode mode) {
        // The avatar atlas arrives in a callback, which may run after the rest of this method has
        // finished.
        MIRORIAApp.UnitAssetManager.Load(m_unit.AtlasName, delegate (UnityEngine.Object bundle, bool isError) {
            if (isError || bundle == null) return; // エラー
            // Unity's overloaded equality makes a destroyed row compare equal to null, so the
            // callback stops before it touches sprites that no longer exist.
            if (this == null) return; // すでに解放されていた場合

            // マスタデータからアセットを読み出して表示させる
            UIAtlas iconAtlas = ((GameObject)bundle).GetComponent<UIAtlas>();
            this.Sprites["UnitAvator"].atlas = iconAtlas;
            this.Sprites["UnitAvator"].spriteName = "avt";
        });

        Sprites["RarityIcon"].spriteName = m_unit.RaritySpriteName;

        // Optional parts are checked with ContainsKey first; the keys used without a check are
        // required to be present.
        if(Sprites.ContainsKey("LeaderIcon")) {
            Sprites["LeaderIcon"].gameObject.SetActive(m_unit.IsLeader());
        }
        Sprites["Common_LevelMax"].gameObject.SetActive(m_unit.IsLevelMax());

        SysFontLabels["Common_UnitName"].Text = m_unit.Name;

        if(Sprites.ContainsKey("Common_Team")) {
            // TeamNumber is zero-based, with -1 meaning no team. For example, 0 selects
            // "Team1_icon" and 2 selects "Team3_icon".
            if (m_unit.TeamNumber == -1) {
                Sprites["Common_Team"].enabled = false;
            } else {
                Sprites["Common_Team"].spriteName = string.Format("Team{0}_icon", m_unit.TeamNumber + 1);
            }
        }
        Sprites["Common_Rarity"].spriteName = m_unit.RaritySpriteNameIcon;
        // Shown as current level over cap, so level 12 with cap 40 reads "12/40"; the bar below
        // fills by the experience rate.
        Labels["Common_Level"].text = string.Format("{0}/{1}", m_unit.Level, m_unit.LevelMax);
        Sprites["Common_Foreground"].fillAmount = m_unit.GetExpRate();

        if (RootRank != null) {
            RootRank.SetActive(mode == UnitListDispMode.Rank);
        }
        if (RootSkill != null) {
            RootSkill.SetActive(mode == UnitListDispMode.Skill);
        }
        if (RootEquip != null) {
            RootEquip.SetActive(mode == UnitListDispMode.Equip);
        }
        if (RootDetail != null) {
            RootDetail.SetActive(mode == UnitListDispMode.Detail);
        }

        switch (mode) {
            case UnitListDispMode.Rank:
                UpdateDispRank();
                break;
            case UnitListDispMode.Skill:
                UpdateDispSkill();
                break;
            case UnitListDispMode.Detail:
                UpdateDispDetail();
                break;
            case UnitListDispMode.Equip:
                UpdateDispEquip();
                break;
        }

        // The button calls DidTapIconEvent by name on this object, so renaming that method would
        // break the icon tap.
        Buttons["RarityIcon"].target = gameObject;
        Buttons["RarityIcon"].functionName = "DidTapIconEvent";

        // Only non-pioneer units hide the move icon; for pioneers its active state is left as it
        // was.
        if (!m_unit.IsPioneer) {
            if (Sprites.ContainsKey("MoveIcon")) {
                Sprites["MoveIcon"].gameObject.SetActive(false);
            }
        }
    }

    // ユニットのステータスランク系表示
    public void UpdateDispRank() {
        SysFontLabels["Rank_Personal"].Text = m_unit.PersonName;
        Labels["Rank_HitPoint"].text = string.Format("{0}", m_unit.LifeMax);
        Labels["Rank_Stamina"].text = string.Format("{0}", m_unit.StaminaMax);
        // Each rank sprite name comes from the unit's rank helpers, and MakePixelPerfect then
        // resizes the sprite to the new image.
        Sprites["Rank_Attack"].spriteName = m_unit.GetStatusRankSpriteNameAttack(m_unit.Attack);
        Sprites["Rank_Attack"].MakePixelPerfect();
        Sprites["Rank_Deffence"].spriteName = m_unit.GetStatusRankSpriteNameAttack(m_unit.Defense);
        Sprites["Rank_Deffence"].MakePixelPerfect();
        Sprites["Rank_Move"].spriteName = m_unit.GetStatusRankSpriteNameMove(m_unit.Move);
        Sprites["Rank_Move"].MakePixelPerfect();
        Sprites["Rank_Sarch"].spriteName = m_unit.GetStatusRankSpriteNameSearch(m_unit.Search);
        Sprites["Rank_Sarch"].MakePixelPerfect();
    }

    public void UpdateDispDetail() {
        SysFontLabels["Detail_Personal"].Text = m_unit.PersonName;
        Labels["Detail_HitPoint"].text = string.Format("{0}", m_unit.LifeMax);
        Labels["Detail_Stamina"].text = string.Format("{0}", m_unit.StaminaMax);
        Labels["Detail_Attack"].text = m_unit.Attack.ToString();
        Labels["Detail_Deffence"].text = m_unit.Defense.ToString();
        Labels["Detail_Move"].text = m_unit.Move.ToString();
        Labels["Detail_Sarch"].text = m_unit.Search.ToString();
    }

    /// <summary>
    /// Fills slots 1 and 2 from the unit's skills and slot 3 from its equipped item. For i = 0 the
    /// keys become "Skill_SKill1Name", "Skill_Skill1Rarity", "Skill_Skill1GetLv",
    /// "Skill_SKill1GetLvNum", "PGM_Skill_1" and "PGM_Inherit_1". The mixed capitals must match the
    /// view names exactly.
    /// </summary>
    public void UpdateDispSkill() {
        for (int i = 0; i < 2; i++) {
            string keyName = string.Format("Skill_SKill{0}Name", i + 1);
            string keyRarity = string.Format("Skill_Skill{0}Rarity", i + 1);
            string keyGetLv = string.Format("Skill_Skill{0}GetLv", i + 1);
            string keyNumber = string.Format("Skill_SKill{0}GetLvNum", i + 1);
            string keyBG = string.Format("PGM_Skill_{0}", i + 1);
            string keyInherit = string.Format("PGM_Inherit_{0}", i + 1);
            Tm_skill_info_list skillInfo = m_unit.GetSkillInfo(i);
            // An empty slot hides its level badge and rarity, blanks the name and uses the TypeB1B
            // background.
            if (skillInfo == null) {
                // スキル非表示
                Sprites[keyGetLv].gameObject.SetActive(false);
                Sprites[keyRarity].gameObject.SetActive(false);
                Sprites[keyBG].spriteName = "UnitBg2_TypeB1B";
                SysFontLabels[keyName].Text = string.Empty;
            } else {
                SysFontLabels[keyName].Text = skillInfo.SkillName;
                Sprites[keyRarity].spriteName = skillInfo.RaritySpriteName;
                // An unlocked skill hides the unlock-level badge and number and shows the inherit
                // mark when IsSkillMix is true. A locked skill shows the level at which it opens,
                // on the TypeB2 background.
                if (m_unit.IsSkillOpen(i)) {
                    Sprites[keyGetLv].enabled = false;
                    Labels[keyNumber].text = string.Empty;
                    Sprites[keyBG].spriteName = "UnitBg2_TypeB1";
                    if(Sprites.ContainsKey(keyInherit)) {
                        Sprites[keyInherit].gameObject.SetActive(m_unit.IsSkillMix(i));
                    }
                } else {
                    Sprites[keyGetLv].enabled = true;
                    Labels[keyNumber].text = m_unit.GetSkillOpenLevel(i).ToString();
                    Sprites[keyBG].spriteName = "UnitBg2_TypeB2";
                }
            }
        }
        // 装備枠
        RootSkillList[2].SetActive(true);
        Sprites["PGM_Skill_3"].gameObject.SetActive(true);
        Sprites["Skill_Skill3GetLv"].gameObject.SetActive(false);
        ItemData equipData = m_unit.EquipData;
        // With no equipped item, or an item that has no skill, the slot shows a blank name and
        // hides its rarity.
        if (equipData != null) {
            Tm_skill_info_list skillInfo = equipData.SkillInfo;
            if (skillInfo != null) {
                SysFontLabels["Skill_SKill3Name"].Text = skillInfo.SkillName;
                Sprites["Skill_Skill3Rarity"].spriteName = skillInfo.RaritySpriteName;
            } else {
                SysFontLabels["Skill_SKill3Name"].Text = string.Empty;
                Sprites["Skill_Skill3Rarity"].gameObject.SetActive(false);
            }
        } else {
            SysFontLabels["Skill_SKill3Name"].Text = string.Empty;
            Sprites["Skill_Skill3Rarity"].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With no equipped item, the labels show fixed placeholder text and the plate uses
    /// EquipPlateD.
    /// </summary>
    public void UpdateDispEquip() {
        ItemData itemData = m_unit.EquipData;
        if (itemData != null) {
            SysFontLabels["Equip_temName"].Text = itemData.Name;
            Tm_skill_info_list skillInfo = itemData.SkillInfo;
            if (skillInfo != null) {
                SysFontLabels["Equip_SkillName"].Text = skillInfo.SkillName;
                // The detail text comes from a localization key built from the skill id as eight
                // lowercase hex digits, so skill_id 255 gives "SKILL_INFO_000000ff".
                SysFontLabels["Equip_SkillDetail"].Text = Localization.Localize("SKILL_INFO_" + skillInfo.skill_id.ToString("x8"));
                Sprites["Equip_Rarity"].spriteName = skillInfo.RaritySpriteName;
            }
            Sprites["Equip"].spriteName = "EquipPlate";
        } else {
            SysFontLabels["Equip_temName"].Text = "装備なし";
            SysFontLabels["Equip_SkillName"].Text = "－－－";
            SysFontLabels["Equip_SkillDetail"].Text = "－－－";
            Sprites["Equip_Rarity"].gameObject.SetActive(false);
            Sprites["Equip"].spriteName = "EquipPlateD";
        }
    }

    /// <summary>
    /// The select sound plays only when a handler is subscribed, and only after that handler has
    /// run.
    /// </summary>
    public void DidTapUnit() {
        if(DidTapEvent != null) {
            DidTapEvent(this);
            if (SESelect != null) {
                NGUITools.PlaySound(SESelect);
            }
        }
    }
    public void DidTapIconEvent() {
        if(DidTapIcon != null) {
            DidTapIcon(this);
            if (SESelect != null) {
                NGUITools.PlaySound(SESelect);
            }
        }
    }

    /// <summary>
    /// Creates the sub-menu as a child of this row and binds it to this row, so its three button
    /// events report this row. Empty labels are applied as given.
    /// </summary>
    public ListItem_UnitListSubMenu AddSubMenu(GameObject subMenuPrefab, string button1 = "", string button2 = "", string button3 = "") {
        GameObject subMenu = MCUIManager.CreateChild(gameObject, subMenuPrefab);
        ListItem_UnitListSubMenu component = subMenu.GetComponent<ListItem_UnitListSubMenu>();
        component.Init(this, button1, button2, button3);
        return component;
    }

    /// <summary>
    /// Activates the cost label before writing to it. SkillMixMoneyColor only changes the colour
    /// and does not show the label.
    /// </summary>
    public void SkillMixMoney(int money) {
        Labels["Common_SkillMixMoney"].gameObject.SetActive(true);
        Labels["Common_SkillMixMoney"].text = money.ToString();
    }

    public void SkillMixMoneyColor(Color color) {
        Labels["Common_SkillMixMoney"].color = color;
    }

    /// <summary>
    /// The index is zero-based, so 0 shows "CursorSkill_1". Cursors are only switched on here,
    /// never off.
    /// </summary>
    public void SkillCursor(int index) {
        Sprites["CursorSkill_" + (index + 1)].gameObject.SetActive(true);
    }

    // Blackoutの表示
    public void BlackoutSetActive(bool bFlag) {
        Sprites["Blackout"].gameObject.SetActive(bFlag);
    }

    /// <summary>
    /// Shows the change button and routes its tap by name to DidTapEquipChangeButton, which invokes
    /// the stored callback with this row.
    /// </summary>
    public void EquipChange(System.Action<ListItem_UnitList> didTap) {
        m_didEquipChange = didTap;
        Buttons["ChangeButton"].gameObject.SetActive(true);
        Buttons["ChangeButton"].target = gameObject;
        Buttons["ChangeButton"].functionName = "DidTapEquipChangeButton";
    }

    public void DidTapEquipChangeButton() {
        if(m_didEquipChange != null) {
            m_didEquipChange(this);
        }
    }

    // 部隊みたいに表記する時に使います
    public void SetTeamIndex(int index)
    {
        // Writes the number exactly as given, with no offset, unlike the zero-based TeamNumber
        // used for the team icon.
        Labels["PGM_TeamNum"].gameObject.SetActive(true);
        Labels["PGM_TeamNum"].text = index.ToString();
    }

    // 人格ボーナスの色を変えます
    public void SetPersonBonusColor(OwnUnitData leaderUnit)
    {
        // Leaves the label colour unchanged when there is no leader or when the leader's Person
        // differs from this unit's.
        if (leaderUnit == null)
        {
            return;
        }
        if (leaderUnit.Person != m_unit.Person)
        {
            return;
        }
        // 水色
        SysFontLabels["Rank_Personal"].color = new Color(0, 0.8f, 0.75f, 1);
    }

    /// <summary>
    /// Null when Init received a null unit.
    /// </summary>
    public OwnUnitData UnitData {
        get { 
            return m_unit; 
        }
    }
    public int ItemIndex {
        get {
            return m_itemIndex;
        }
    }
}
