/*
 * A detail card for one owned unit on the unit management screen. Init stores the unit, prepares
 * the lookups, fills every stat through UpdateDisp and then wires the unit background button to
 * DidTapIcon. UpdateDisp writes each stat as a current value and a cap, each with a rank sprite.
 * It also loads the avatar atlas asynchronously and adds one evolution entry for each later look
 * of the unit. Tapping the background or an evolution entry opens the enlarged unit view, either
 * for the current look or for the tapped one.
 */
using UnityEngine;
using MIRORIA.Net;
using MIRORIA;

/// <summary>
/// ユニット管理画面のユニットリストアイテム
/// </summary>
public class ListItem_UnitListDetail : MCView {
    // 進化リストアイテム
    public GameObject ListItem_EvoList;
    // 進化アイテムの挿入場所
    public GameObject EvoAnchor;
    // ユニット拡大ビュー
    public GameObject Dialog_UnitIconView;

    protected override void OnDestroy() {
        base.OnDestroy();
    }

    private OwnUnitData m_unit;
    public void Init(OwnUnitData unit) {
        m_unit = unit;
        InitInternalLabel();
        InitInternalSprite();
        InitInternalButton();
        InitInternalSysFontLabel();
        UpdateDisp();

        // The button calls DidTapIcon by name on this object.
        Buttons["UnitBG"].target = gameObject;
        Buttons["UnitBG"].functionName = "DidTapIcon";
    }

    public void UpdateDisp() {
        SysFontLabels["PGM_UnitName"].Text = m_unit.Name;
        // A value of -1 means no team. Otherwise the zero-based number picks the icon, so
        // TeamNumber 1 uses "Team2_icon".
        if (m_unit.TeamNumber == -1) {
            Sprites["PGM_Team"].enabled = false;
        } else {
            Sprites["PGM_Team"].spriteName = string.Format("Team{0}_icon", m_unit.TeamNumber + 1);
        }
        SysFontLabels["PGM_Personal"].Text = m_unit.PersonName;

        Labels["PGM_HitPoint"].text = string.Format("{0}", m_unit.LifeMax);
        Labels["PGM_HitPointMax"].text = string.Format("{0}", m_unit.LifeMaxMax);
        Labels["PGM_Stamina"].text = string.Format("{0}", m_unit.StaminaMax);
        Labels["PGM_StaminaMax"].text = string.Format("{0}", m_unit.StaminaMaxMax);
        Labels["PGM_Attack"].text = m_unit.Attack.ToString();
        // Each rank sprite uses the same helper for the current value and for the cap, and
        // MakePixelPerfect resizes it to the new image.
        Sprites["PGM_AttackRank"].spriteName = m_unit.GetStatusRankSpriteNameAttack(m_unit.Attack);
        Sprites["PGM_AttackRank"].MakePixelPerfect();
        Labels["PGM_AttackMax"].text = m_unit.AttackMax.ToString();
        Sprites["PGM_AttackRankMax"].spriteName = m_unit.GetStatusRankSpriteNameAttack(m_unit.AttackMax);
        Sprites["PGM_AttackRankMax"].MakePixelPerfect();
        Labels["PGM_Deffence"].text = m_unit.Defense.ToString();
        Sprites["PGM_DeffenceRank"].spriteName = m_unit.GetStatusRankSpriteNameAttack(m_unit.Defense);
        Sprites["PGM_DeffenceRank"].MakePixelPerfect();
        Labels["PGM_DeffenceMax"].text = m_unit.DefenseMax.ToString();
        Sprites["PGM_DeffenceRankMax"].spriteName = m_unit.GetStatusRankSpriteNameAttack(m_unit.DefenseMax);
        Sprites["PGM_DeffenceRankMax"].MakePixelPerfect();
        Labels["PGM_Sarch"].text = m_unit.Search.ToString();
        Sprites["PGM_SarchRank"].spriteName = m_unit.GetStatusRankSpriteNameSearch(m_unit.Search);
        Sprites["PGM_SarchRank"].MakePixelPerfect();
        Labels["PGM_SarchMax"].text = m_unit.SearchMax.ToString();
        Sprites["PGM_SarchRankMax"].spriteName = m_unit.GetStatusRankSpriteNameSearch(m_unit.SearchMax);
        Sprites["PGM_SarchRankMax"].MakePixelPerfect();
        Labels["PGM_Move"].text = m_unit.Move.ToString();
        Sprites["PGM_MoveRank"].spriteName = m_unit.GetStatusRankSpriteNameMove(m_unit.Move);
        Sprites["PGM_MoveRank"].MakePixelPerfect();
        Labels["PGM_MoveMax"].text = m_unit.MoveMax.ToString();
        Sprites["PGM_MoveRankMax"].spriteName = m_unit.GetStatusRankSpriteNameMove(m_unit.MoveMax);
        Sprites["PGM_MoveRankMax"].MakePixelPerfect();

        Labels["PGM_Level"].text = string.Format("{0}/{1}", m_unit.Level, m_unit.LevelMax);
        Sprites["Foreground"].fillAmount = m_unit.GetExpRate();
        Sprites["PGM_Rarity"].spriteName = m_unit.RaritySpriteNameIcon;

        Sprites["LeaderIcon"].gameObject.SetActive(m_unit.IsLeader());
        Sprites["PGM_LevelMax"].gameObject.SetActive(m_unit.IsLevelMax());
        MIRORIAApp.UnitAssetManager.Load(m_unit.AtlasName, delegate (UnityEngine.Object bundle, bool isError) {
            if (isError || bundle == null) return; // エラー
            if (this == null) return; // すでに解放されていた場合

            // マスタデータからアセットを読み出して表示させる
            UIAtlas iconAtlas = ((GameObject)bundle).GetComponent<UIAtlas>();
            this.Sprites["UnitAvator"].atlas = iconAtlas;
            this.Sprites["UnitAvator"].spriteName = "avt";
        });

        Sprites["UnitBG"].spriteName = m_unit.RaritySpriteName;

        // Every look row for the unit's StatusID is checked. Rows with evolve_index 0, and rows
        // whose change_level is at or above the unit's LevelMax, are skipped.
        var client = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_looks_info>();
        foreach(Tm_unit_looks_info_list info in client.GetDataAllFromStatusID(m_unit.StatusID)) {
            if (info.evolve_index == 0) continue;
            if (info.change_level >= m_unit.LevelMax) continue;
            ListItem_EvoList listItem = MCUIManager.CreateChild(EvoAnchor, ListItem_EvoList).gameObject.GetComponent<ListItem_EvoList>();
            listItem.Init(info);
            listItem.DidTapBase += DidTapEvoList;
            // Entries are placed 115 units apart by evolve_index, starting at x = 0 for index 1,
            // so index 3 lands at x = 230.
            listItem.transform.localPosition = new Vector3((info.evolve_index - 1) * 115, 0, 0);
        }
    }

    /// <summary>
    /// The view is created with no parent. Its Dialog_UnitIconView component is added at runtime
    /// and then given the card's unit.
    /// </summary>
    public void DidTapIcon() {
        // ユニット拡大ビューウィンドウを表示
        GameObject instance = MCUIManager.CreateChild(null, Dialog_UnitIconView);
        instance.AddComponent<Dialog_UnitIconView>().Init(m_unit, null);
    }

    private void DidTapEvoList(ListItem_EvoList item) {
        // ユニット拡大ビューウィンドウを表示
        GameObject instance = MCUIManager.CreateChild(null, Dialog_UnitIconView);
        // Shows the tapped entry's look id with the card unit's own rarity.
        instance.AddComponent<Dialog_UnitIconView>().Init(item.Info.unit_looks_id, m_unit.Rarity, null);
    }
}
