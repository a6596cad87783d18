/*
 * Shows one unit's details as a scrolling list: a detail row, a row for each filled skill slot
 * among the first three, and either the equipped item or an empty-equipment row. Init fills the
 * list and wires the close button. AddShortCutButton, if called afterwards, appends a row with two
 * action buttons. Each action first checks the unit's state and shows an error dialog when
 * blocked. It then runs a caller-supplied action if one was given, and otherwise switches scene
 * with the unit passed under IScene.OptionKey_UnitData.
 */
using System;
using UnityEngine;

/// <summary>
/// ユニット詳細画面
/// </summary>
public class Screen_UnitDetail : MCView
{
    public GameObject ListItem_UnitListDetail;
    public GameObject ListItem_SkillList;
    public GameObject ListItem_EquipList;
    public GameObject ListItem_NoEquipList;
    public GameObject ListItem_UnitListShortCutButton;
    public UIList UIListRoot;
    
    public static Screen_UnitDetail SharedInstance;
    private MIRORIA.OwnUnitData m_unit;
    private Action m_didEnd;
    private Action m_didButton1;
    private Action m_didButton2;
    
    //-----------------------------------------------------------
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    
    //-----------------------------------------------------------
    void Awake()
    {
        // Only the newest instance stays in SharedInstance; a previous one has its component
        // destroyed.
        if (SharedInstance != null) {
            Destroy(SharedInstance);
        }
        SharedInstance = this;
    }
    
    //-----------------------------------------------------------
    public void Init(MIRORIA.OwnUnitData unit, Action didEnd = null)
    {
        m_unit = unit;
        m_didEnd = didEnd;
        InitInternalButton();
        
        // ここから表示内容
        ListItem_UnitListDetail item = UIListRoot.CreateItem(ListItem_UnitListDetail).gameObject.GetComponent<ListItem_UnitListDetail>();
        item.Init(m_unit);
         
        for (int i = 0 ; i < 3 ; ++i)
        {
            var skill = m_unit.GetSkillInfo(i);
            // Empty skill slots create no row.
            if (skill == null)
            {
                continue;
            }
            var skilllist = UIListRoot.CreateItem(ListItem_SkillList).gameObject.GetComponent<ListItem_SkillList>();
            skilllist.Init(m_unit, i);
        }
        
        // 武器
        var itemData = m_unit.EquipData;
        // One equipment row is always added: the equipped item's row, or the empty row when
        // EquipData is null.
        if (itemData != null) {
            var equipList = UIListRoot.CreateItem(ListItem_EquipList).gameObject.GetComponent<ListItem_EquipList>();
            equipList.Init(itemData);
        } else {
            UIListRoot.CreateItem(ListItem_NoEquipList);
        }
        
        UIListRoot.Reposition(true, true);

        //閉じるボタンに機能をつける
        Buttons["CloseButton"].target       = gameObject;
        Buttons["CloseButton"].functionName = "DidTapClose";

        AnimationFade.SharedInstance.In();
    }
    
    //-----------------------------------------------------------
    public void DidTapClose()
    {
        if (m_didEnd != null)
        {
            m_didEnd();
        }
        Destroy(gameObject);
    }
    
    //-----------------------------------------------------------
    public void AddShortCutButton(Action didButton1 = null, Action didButton2 = null)
    {
        m_didButton1 = didButton1;
        m_didButton2 = didButton2;
        // Reposition runs again afterwards so the new row is laid out with the others.
        var shortcut = UIListRoot.CreateItem(ListItem_UnitListShortCutButton).gameObject.AddComponent<MCSimpleView>();
        shortcut.InitButton();
        shortcut.Buttons["Button1"].target       = gameObject;
        shortcut.Buttons["Button1"].functionName = "DidTapButton1";
        shortcut.Buttons["Button2"].target       = gameObject;
        shortcut.Buttons["Button2"].functionName = "DidTapButton2";
        UIListRoot.Reposition(true, true);
    }
    
    //-----------------------------------------------------------
    public void DidTapButton1()
    {
        // A unit at max level, or one marked as pioneer, cannot be levelled from here. Either case
        // shows its error dialog and stops before the callback or scene change.
        if (m_unit.IsLevelMax())
        {
            MIRORIA.DialogFactory.CreateOk(
                string.Empty,
                Localization.Localize("UNIT_LIST_DIALOG_ERROR_LEVEL_MAX"),
                Localization.Localize("DIALOG_BUTTON_002"),
                () => {});
            return ;
        }
        if (m_unit.IsPioneer)
        {
            MIRORIA.DialogFactory.CreateOk(
                string.Empty,
                Localization.Localize("UNIT_LIST_DIALOG_ERROR_PIONEER"),
                Localization.Localize("DIALOG_BUTTON_002"),
                () => {});
            return ;
        }
        // A supplied callback replaces the scene change entirely.
        if (m_didButton1 != null)
        {
            m_didButton1();
            return ;
        }
        
        var hash = new System.Collections.Hashtable();
        hash[IScene.OptionKey_UnitData] = m_unit;
        SceneManager.SharedInstance.GoToScene("Scene_LevelUpUnit", hash);
    }
    
    //-----------------------------------------------------------
    public void DidTapButton2()
    {
        // Any TeamNumber other than -1 blocks this action with an error dialog.
        if (m_unit.TeamNumber != -1)
        {
            MIRORIA.DialogFactory.CreateOk(
                string.Empty,
                Localization.Localize("UNIT_LIST_DIALOG_ERROR_SALE_BODY"),
                Localization.Localize("DIALOG_BUTTON_002"),
                () => {});
            return ;
        }
        if (m_didButton2 != null)
        {
            m_didButton2();
            return ;
        }
        
        var hash = new System.Collections.Hashtable();
        hash[IScene.OptionKey_UnitData] = m_unit;
        SceneManager.SharedInstance.GoToScene( "Scene_DismissUnit", hash );
    }
}
