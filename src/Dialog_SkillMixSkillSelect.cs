/*
 * Lists a unit's skills so the player can pick one for a skill mix, either for the base side or,
 * with bMoney set, for the sacrificed side. Init records the unit and the callback, then adds a
 * unit row, a title row and one row per skill slot. Each skill row's tap event goes to
 * DidTapSkillList, which forwards the slot index to the caller. Picking a skill does not close the
 * dialog; only the close button destroys it.
 */
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

public class Dialog_SkillMixSkillSelect : MCView
{
    public GameObject ListItem_UnitList;
    public GameObject ListItem_BaseUnitList;
    public GameObject ListItem_SacriUnitList;
    public GameObject ListItem_SkillList;
    public GameObject ListItem_SkillSelectTitle;
    public UIList UIListRoot;

    OwnUnitData m_unit;
    /// <summary>
    /// Receives the skill slot index (0 to 2) of the tapped row; while null, taps are ignored.
    /// </summary>
    System.Action<int> m_didTap;

    override protected void OnDestroy()
    {
        base.OnDestroy();
    }

    void Awake()
    {
    }

    public void Init(OwnUnitData unit, System.Action<int> didTap, bool bMoney = false)
    {
        m_unit   = unit;
        m_didTap = didTap;

        InitInternalSprite();
        InitInternalButton();
        InitInternalSysFontLabel();

        // The sacrifice side uses a different list prefab for the unit row than the base side, but
        // both carry ListItem_UnitList and get the same rank display.
        if(bMoney)
        {
            var item = UIListRoot.CreateItem(ListItem_SacriUnitList).gameObject.GetComponent<ListItem_UnitList>();
            item.Init(m_unit, UnitListDispMode.Rank);
        }
        else
        {
            var item = UIListRoot.CreateItem(ListItem_BaseUnitList).gameObject.GetComponent<ListItem_UnitList>();
            item.Init(m_unit, UnitListDispMode.Rank);
        }

        var title = UIListRoot.CreateItem(ListItem_SkillSelectTitle).gameObject.AddComponent<MCSimpleView>();
        title.InitSysFontLabel();
        if(bMoney)
        {
            title.SysFontLabels["PGM_Arert"].Text = Localization.Localize("SKILL_MIX_SACRI_SKILL_SELECT");
        }
        else
        {
            title.SysFontLabels["PGM_Arert"].Text = Localization.Localize("SKILL_MIX_BASE_SKILL_SELECT");
        }

        // Slots 0, 1 and 2 are checked, and a slot whose GetSkillInfo returns null gets no row. A
        // unit with skills only in slots 0 and 2 therefore yields two rows whose indices stay 0
        // and 2.
        for(int i = 0; i < 3; i++)
        {
            var info = m_unit.GetSkillInfo(i);
            if(info == null)
            {
                continue;
            }
            var item = UIListRoot.CreateItem(ListItem_SkillList).gameObject.GetComponent<ListItem_SkillMixList>();
            item.Init(m_unit, i);
            item.DidTapEvent += DidTapSkillList;
            // A slot already marked as mixed shows that mark and no price, even on the sacrifice
            // side; a price appears only for unmixed slots when bMoney is set.
            if(m_unit.IsSkillMix(i))
            {
                item.SkillMixSetActive(true);
            }
            else if(bMoney)
            {
                item.SetMoney(m_unit.SkillMixPrice(i));
            }
        }
        // Repositioning after all rows exist lays out the list once with its final contents.
        UIListRoot.Reposition(true, true);

        Buttons["CloseButton"].target = gameObject;
        Buttons["CloseButton"].functionName = "DidTapCloseButton";
    }

    public void DidTapSkillList(ListItem_SkillMixList item)
    {
        if (m_didTap != null)
        {
            m_didTap(item.Index);
        }
    }

    public void DidTapCloseButton()
    {
        Object.Destroy(gameObject);
    }
}
