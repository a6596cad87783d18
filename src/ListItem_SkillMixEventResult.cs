/*
 * Shows the outcome of a skill mix as two skill rows, the base skill and the sacrificed skill,
 * plus result markers. InitSuccess and InitFailure each build both rows under their roots. They
 * differ in which row is blacked out and which markers stay visible. Calling either one again adds
 * a second pair of rows.
 */
using UnityEngine;
using MIRORIA;

public class ListItem_SkillMixEventResult : MCView
{
    public GameObject ListItem_SkillMixList;
    public GameObject ListItem_SkillMixSuccessList;
    public GameObject BaseSkillRoot;
    public GameObject SacriSkillRoot;

    override protected void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init()
    {
        // Only sprites are registered, because this view uses no buttons or labels of its own.
        InitInternalSprite();
    }

    public void InitSuccess(OwnUnitData baseUnit, int baseSkillIndex, OwnUnitData sacriUnit, int sacriSkillIndex)
    {
        Init();

        var item1 = MCUIManager.CreateChild(BaseSkillRoot, ListItem_SkillMixList).GetComponent<ListItem_SkillMixList>();
        item1.Init(baseUnit, baseSkillIndex);
        // On success the base skill is blacked out and the sacrificed side uses the success row
        // prefab, while the X and the bad cursor are hidden.
        item1.BlackoutSetActive(true);
        var item2 = MCUIManager.CreateChild(SacriSkillRoot, ListItem_SkillMixSuccessList).GetComponent<ListItem_SkillMixSuccessList>();
        item2.Init(sacriUnit, sacriSkillIndex);
        Sprites["X"].gameObject.SetActive(false);
        Sprites["Cursol_bad"].gameObject.SetActive(false);
    }

    public void InitFailure(OwnUnitData baseUnit, int baseSkillIndex, OwnUnitData sacriUnit, int sacriSkillIndex)
    {
        Init();

        var item1 = MCUIManager.CreateChild(BaseSkillRoot, ListItem_SkillMixList).GetComponent<ListItem_SkillMixList>();
        item1.Init(baseUnit, baseSkillIndex);
        var item2 = MCUIManager.CreateChild(SacriSkillRoot, ListItem_SkillMixList).GetComponent<ListItem_SkillMixList>();
        item2.Init(sacriUnit, sacriSkillIndex);
        // On failure the sacrificed skill is blacked out, the X is shown and the good cursor is
        // hidden.
        item2.BlackoutSetActive(true);
        Sprites["X"].gameObject.SetActive(true);
        Sprites["Cursol_good"].gameObject.SetActive(false);
    }
}
