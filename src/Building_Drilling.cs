/*
 * Runs the drilling building. It shows a locked or a normal child depending on the
 * equipment-create unlock flag. It shows an exclamation badge while any recipe is not yet marked
 * in the recipe badge data. On click, it requests the equipment-create scene and switches to it
 * when the request succeeds.
 */
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

public class Building_Drilling : BuildingBase
{
    private bool bBadge = false;
    private BadgeBase badge;

    /// <summary> 建物種類 </summary>
    public override BuildingKind Kind
    {
        get { return BuildingKind.Drilling; }
    }

    public override bool IsBadge
    {
        get { return bBadge; }
    }

    public override bool IsLock
    {
        get { return (PlayerData.IsUnlockEquipmentCreate == false); }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void Init()
    {
        base.Init();
        // InitChildren must come before SetBadge and SetView, because both index childrens by
        // name.
        InitChildren();
        SetBadge();
        SetView();
    }

    public override bool OnClick()
    {
        // A click-locked building makes the base return true, and this method reports the click as
        // not handled.
        if(base.OnClick()) return false;
        if(IsLock) return false;

        // Input stays blocked while the request is pending. It is turned back on only when the
        // request fails, because on success the scene change follows.
        UICamera.allowInput = false;
        Scene_EquipmentCreate.SceneRequest( (bool bSuccess) =>
        {
            if(!bSuccess) { UICamera.allowInput = true; return; }
            SceneManager.SharedInstance.GoToScene("Scene_EquipmentCreate", null);
        });
        
        return true;
    }

    public override void SetBadgeActive()
    {
        if (badge == null) return;

        // Hides the badge while the saved forest badge state is On and shows it in any other
        // state.
        bBadge = (MIRORIAApp.LocalData.ForestData.MypageBadgeState != ForestSaveData.BadgeState.On);
        badge.gameObject.SetActive(bBadge);
    }

    private void SetBadge()
    {
        bBadge = false;

        if(IsLock) return;
        if (!PlayerData.IsUnlockDockBadge) return;

        BadgeData badgeData = MIRORIAApp.LocalData.RecipeBadgeData;
        // Stops at the first recipe not yet marked. If there are no recipes, the badge stays off.
        foreach (RecipeInfo recipeInfo in RecipeList.GetAll())
        {
            if (!badgeData.IsAlready(recipeInfo.Ro.RecipeId))
            {
                // 未到達を発見
                bBadge = true;
                break;
            }
        }

        if(!bBadge) return;

        // The badge object is created only when at least one recipe is unmarked.
        badge = CreateBadge(childrens["Anchor_Badge"], BadgeType.Exclamation);
        SetBadgeActive();
    }

    private void SetView()
    {
        if(IsLock)
        {
            childrens["Locked"].SetActive(true);
            childrens["Nomal"].SetActive(false);
        }
        else
        {
            childrens["Locked"].SetActive(false);
            childrens["Nomal"].SetActive(true);
        }
    }
}
