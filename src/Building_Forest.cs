/*
 * Runs the forest building. Clicking it opens the forest scene. Every frame it shows or hides an
 * exclamation badge based on ForestData.IsAllAppear, and it creates the badge the first time one
 * is needed.
 */
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

public class Building_Forest : BuildingBase
{
    private bool bBadge = false;
    private BadgeBase badge;

    /// <summary> 建物種類 </summary>
    public override BuildingKind Kind
    {
        get { return BuildingKind.Forest; }
    }

    public override bool IsBadge
    {
        get { return bBadge; }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Update()
    {
        base.Update();

        // Relies on Init having run InitChildren, because SetBadge reads childrens when it creates
        // the badge.
        SetBadge();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void Init()
    {
        base.Init();
        InitChildren();
    }

    public override bool OnClick()
    {
        if(base.OnClick()) return false;
        if(IsLock) return false;

        UICamera.allowInput = false;
        SceneManager.SharedInstance.GoToScene("Scene_Forest", null);
        return true;
    }

    private void SetBadge()
    {
        bBadge = false;
        if (!PlayerData.IsUnlockDockBadge) return;

        bBadge = ForestData.IsAllAppear();

        if(bBadge)
        {
            if(badge == null)
            {
                GameObject parent = gameObject;
                // Attaches the badge to the building itself when there is no Anchor_Badge child.
                if(childrens.ContainsKey("Anchor_Badge")) { parent = childrens["Anchor_Badge"];}
                badge = CreateBadge(parent, BadgeType.Exclamation);
                NGUITools.SetLayer(badge.gameObject, 8);
            }
            // After the badge is created once, later frames only toggle that same object.
            badge.gameObject.SetActive(true);
        }
        else if(badge != null)
        {
            badge.gameObject.SetActive(false);
        }
    }
}
