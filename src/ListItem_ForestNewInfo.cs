/*
 * Builds one scrollable info card for a forest unit. It loads the unit's icon, titles the card
 * with its index, and stacks one row for each appearance condition (a level, up to three items, up
 * to three units) under ListItemAnchor. Each row comes from a prefab and is placed by
 * ListPosition, which reads m_listCount before the row's add method increments it, so rows must be
 * added one at a time. Rows are padded to four with empty ones. Drag deltas go to the enclosing
 * Screen_ForestNewInfo, so dragging a card scrolls its panel.
 */
using UnityEngine;
using System;
using MIRORIA;
using Net = MIRORIA.Net;

public class ListItem_ForestNewInfo : MCView
{
    public GameObject ListItemRoot;
    public GameObject ListItemAnchor;
    public GameObject ListItem_ForestNonCondition;
    public GameObject ListItem_ForestUnitlCondition;
    public GameObject ListItem_ForestNormalCondition;

    /// <summary>
    /// Optional callback run by DidTapClose; when it is null the close button does nothing.
    /// </summary>
    private System.Action m_didTapClose;
    /// <summary>
    /// Nearest ancestor Screen_ForestNewInfo, found in Init; OnDrag forwards deltas to it, so Init
    /// must run before any drag.
    /// </summary>
    private Screen_ForestNewInfo m_base;

    private Net.Tm_forest_unit_info_list m_info;

    /// <summary>
    /// Number of rows added so far, padding rows included; ListPosition turns it into the next
    /// row's Y offset.
    /// </summary>
    private int m_listCount;


    //ドラッグスクロール判定
    public bool isPress { get; private set; }
    /// <summary>
    /// Set true by OnDrag and reset to false on the next press, so after release it tells whether
    /// that touch dragged.
    /// </summary>
    public bool isDrag { get; private set; }
    //=========================================================================
    // method
    //=========================================================================

    // Initialize
    public void Init(Net.Tm_forest_unit_info_list info, int index, System.Action didTapClose = null)
    {
        m_base = NGUITools.FindInParents<Screen_ForestNewInfo>(this.gameObject);
        m_info = info;
        m_didTapClose = didTapClose;

        InitInternalSprite();
        InitInternalButton();
        InitInternalSysFontLabel();

        {
            // Only AtlasName and SpriteName of this ItemData are used, to pick the icon's atlas
            // and sprite.
            ItemData data = new ItemData(m_info.unit_status_id, 1, "name", m_info.level, 0, 0, 0, 0, 0, 0);

            MIRORIAApp.IconAssetManager.Load(data.AtlasName, (bundle, isError) =>
            {
                if (isError || bundle == null) return;
                // Unity's overloaded equality makes a destroyed component compare equal to null,
                // so a load that finishes after the card is destroyed is ignored.
                if (this == null) return;
                UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas>();
                Sprites["UnitIcon"].atlas = atlas;
                Sprites["UnitIcon"].spriteName = data.SpriteName;
            });
        }

        // A unit not yet obtained gets a black silhouette; this is set at once and does not wait
        // for the atlas load.
        if (ForestData.GetForestGetUnitInfo(m_info.unit_status_id) == null)
        {
            Sprites["UnitIcon"].color = Color.black;
        }

        if(m_info.IsEvent){
            // The card's index is passed as the first argument of the localized title format.
            SysFontLabels["PGM_Title"].Text = string.Format(Localization.Localize("FOREST_NEW_INFO_TITLE_EVENT"), index);
        }else{
            SysFontLabels["PGM_Title"].Text = string.Format(Localization.Localize("FOREST_NEW_INFO_TITLE"), index);
        }
        #region スタンプ出現条件
        // レベル条件
        if (m_info.limit_level != 0)
        {
            AddListItemConditionLevel(info.limit_level);
        }

        // アイテム条件
        if (m_info.use_item_template_id_0 != 0)
        {
            AddListItemConditionItem(info.use_item_template_id_0);
        }
        if (m_info.use_item_template_id_1 != 0)
        {
            AddListItemConditionItem(info.use_item_template_id_1);
        }
        if (m_info.use_item_template_id_2 != 0)
        {
            AddListItemConditionItem(info.use_item_template_id_2);
        }

        // ユニットx条件
        if (m_info.get_unit_status_id_0 != 0)
        {
            AddListItemConditionUnit(info.get_unit_status_id_0);
        }
        if (m_info.get_unit_status_id_1 != 0)
        {
            AddListItemConditionUnit(info.get_unit_status_id_1);
        }
        if (m_info.get_unit_status_id_2 != 0)
        {
            AddListItemConditionUnit(info.get_unit_status_id_2);
        }
        #endregion
        // リスト埋め
        for (int i = m_listCount; i < 4; i++)
        {
            AddListItemConditionNone();
        }

        Buttons["CloseButton"].target = gameObject;
        // The button calls by name, so this string must stay in step with the private DidTapClose
        // method.
        Buttons["CloseButton"].functionName = "DidTapClose";

        // The stamp sprite is optional in the prefab; where present it shows only once the unit
        // has been obtained.
        if (Sprites.ContainsKey("PGM_Stamp"))
        {
            Sprites["PGM_Stamp"].gameObject.SetActive(ForestData.GetForestGetUnitInfo(m_info.unit_status_id) != null);
        }
    }

    #region AddListItemCondition
    public void AddListItemConditionLevel(int level)
    {
        // リスト追加
        GameObject obj = MCUIManager.CreateChild(ListItemAnchor, ListItem_ForestNormalCondition);
        // ListPosition is read before m_listCount++, so the first row sits at Y 0 and the next at
        // -60.
        obj.transform.localPosition = ListPosition;
        m_listCount++;
        // 初期化
        MCSimpleView sim = obj.AddComponent<MCSimpleView>();
        sim.InitSprite();
        sim.InitSysFontLabel();

        // 文章
        sim.SysFontLabels["PGM_Txt"].Text = string.Format(Localization.Localize("FOREST_NEW_INFO_CONDITION_LEVEL"), level);
        
        // チェック
        sim.Sprites["Stamp"].enabled = (ForestData.Info.Level >= level);
    }

    public void AddListItemConditionItem(int itemID)
    {
        // リスト追加
        GameObject obj = MCUIManager.CreateChild(ListItemAnchor, ListItem_ForestNormalCondition);
        obj.transform.localPosition = ListPosition;
        m_listCount++;
        // 初期化
        MCSimpleView sim = obj.AddComponent<MCSimpleView>();
        sim.InitSprite();
        sim.InitSysFontLabel();

        // 文章
        sim.SysFontLabels["PGM_Txt"].Text = string.Format(Localization.Localize("FOREST_NEW_INFO_CONDITION_ITEM"), Localization.Localize("ITEM_NAME_" + itemID.ToString("x8")));

        // チェック
        if (ForestData.Info.UseItemTemplateId0 == itemID)
        {
            sim.Sprites["Stamp"].enabled = true;
        }
        else if (ForestData.Info.UseItemTemplateId1 == itemID)
        {
            sim.Sprites["Stamp"].enabled = true;
        }
        else if (ForestData.Info.UseItemTemplateId2 == itemID)
        {
            sim.Sprites["Stamp"].enabled = true;
        }else{
            sim.Sprites["Stamp"].enabled = false;
        }

    }

    public void AddListItemConditionUnit(int statusID)
    {
        // リスト追加
        GameObject obj = MCUIManager.CreateChild(ListItemAnchor, ListItem_ForestUnitlCondition);
        obj.transform.localPosition = ListPosition;
        m_listCount++;
        // 初期化
        MCSimpleView sim = obj.AddComponent<MCSimpleView>();
        sim.InitSprite();
        sim.InitSysFontLabel();

        // Looks up the required unit's forest template by its status ID to get its level and icon.
        Net.Tm_forest_unit_info_list info = MIRORIAApp.ItemTemplateManager.Get<Net.Tm_forest_unit_info>().GetForestUnitInfoFromID(statusID);

        {
            ItemData data = new ItemData(info.unit_status_id, 1, "name", info.level, 0, 0, 0, 0, 0, 0);

            MIRORIAApp.IconAssetManager.Load(data.AtlasName, (bundle, isError) =>
            {
                if (isError || bundle == null) return;
                // This guard checks the card, not the row sim.
                if (this == null) return;
                UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas>();
                sim.Sprites["UnitIcon"].atlas = atlas;
                sim.Sprites["UnitIcon"].spriteName = data.SpriteName;

                // Unlike the card's own icon, the row's silhouette is applied only after its atlas
                // loads.
                if (ForestData.GetForestGetUnitInfo(info.unit_status_id) == null)
                {
                    sim.Sprites["UnitIcon"].color = Color.black;
                }
            });

            
            // 文章
            sim.SysFontLabels["PGM_Txt"].Text = string.Format(Localization.Localize("FOREST_NEW_INFO_CONDITION_UNIT"), data.UnitData.LooksName);
        }
        // チェック
        sim.Sprites["Stamp"].enabled = ForestData.IsForestUnitAppear(info.unit_status_id);


    }

    /// <summary>
    /// Adds a blank filler row with no text or stamp; it still advances m_listCount.
    /// </summary>
    public void AddListItemConditionNone()
    {
        // リスト追加
        GameObject obj = MCUIManager.CreateChild(ListItemAnchor, ListItem_ForestNonCondition);
        obj.transform.localPosition = ListPosition;
        m_listCount++;
    }
    #endregion
    // PostionY
    public Vector3 ListPosition
    {
        // Rows are 60 units apart going down; with three rows already added, the next goes at Y
        // -180.
        get { return new Vector3(0, m_listCount * -60, 0); }
    }

    public void SetActive(bool bFlag)
    {
        // Toggles ListItemRoot, not this component's own GameObject.
        ListItemRoot.SetActive(bFlag);
    }

    //=========================================================================
    // Event
    //=========================================================================

    // 閉じる
    private void DidTapClose()
    {
        if (m_didTapClose != null)
        {
            m_didTapClose();
        }
    }

    //ドラッグスクロール専用
    void OnPress(bool isFlag)
    {
        isPress = isFlag;
        // A new press clears isDrag so the flag reflects only the current touch.
        if (isFlag)
        {
            //フラグリセット
            isDrag = false;
            return;
        }
        if (isDrag)
        {
            return;
        } 
    }
    //ドラッグスクロール専用
    void OnDrag(Vector2 delta)
    {
        isDrag = true;
        // Forwards the raw drag delta so the parent screen moves its panel.
        m_base.MovePanel(delta);
    }
    // Info
    public Net.Tm_forest_unit_info_list Info
    {
        get { return m_info; }
    }

}
