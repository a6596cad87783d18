/*
 * Builds a stage-data dialog that lists a map's item and monster entries and shows the map's name,
 * detail, stamina cost and landmark icon. Init takes the map's totals and drops landmark entries
 * whose masked id matches one landmark type and whose template draw_type is 0 or 5. It sorts the
 * rest, splits them into item and monster lists and fills the UIList with a title row followed by
 * one row per entry through AddItems and AddItem. SetMapIcon then loads the landmark asset
 * asynchronously and places it under the IconBg sprite. Init must run before OnClickOk, which
 * destroys the dialog at most once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using MIRORIA;

public class DialogStageData : MCView
{
    /// <summary>
    /// Row prefab; AddItem expects it to carry a StageDataItem component.
    /// </summary>
    public GameObject listItemStageDataItemPrefab;
    public GameObject listItemStageDataTitlePrefab;
    public UIList list;
    
    /// <summary>
    /// Set by Init and read later by AddItem and SetMapIcon, so neither works before Init.
    /// </summary>
    MapInfo mapInfo;
    /// <summary>
    /// Guards OnClickOk against running twice; Init resets it.
    /// </summary>
    bool bFinished = false;
    
    public void Init(MapInfo info)
    {
        mapInfo = info;
        
        bFinished = false;
        
        InitInternalSysFontLabel();
        InitInternalSprite();
        InitInternalLabel();
        
        // Totals are computed lazily; the loop below needs TotalInfoAll to be non-null after this.
        if(mapInfo.TotalInfoAll == null)
        {
            mapInfo.CalcTotalAll();
        }
        // Template table used below to read each landmark's draw_type.
        MIRORIA.Net.Tm_pioneer_landmark_info TI = MIRORIAApp.ItemTemplateManager.Get<MIRORIA.Net.Tm_pioneer_landmark_info>();

        // ランドマークの系統種別で分岐
        var systemType = 6291456;
        List<MapTotal> templist = new List<MapTotal>();
        foreach (MapTotal t in mapInfo.TotalInfoAll)
        {
            // Only entries of this landmark type are checked against the template; every other
            // entry is kept without a lookup.
            if ((t.LandmarkId & 15728640) == systemType)
            {
                MIRORIA.Net.Tm_pioneer_landmark_info_list landmarkInfo = TI.Get(t.LandmarkId);
                if (landmarkInfo.draw_type == 0)
                {
                    continue;
                }
                if (landmarkInfo.draw_type == 5)
                {
                    continue;
                }
            }
            templist.Add(t);
        }
        // ランドマーク => アイテム
        templist.Sort((a, b) =>
        {
            // Orders by landmark id ascending, then by item template id; e.g.
            // (L2,I5),(L1,I9),(L1,I3) becomes (L1,I3),(L1,I9),(L2,I5).
            if (a.LandmarkId == b.LandmarkId)
            {
                return a.ItemTemplateId - b.ItemTemplateId;
            }
            return a.LandmarkId - b.LandmarkId;
        }
        );
        // Item
        List<MapTotal> itemTotal = templist.Where(p => (p.ItemTemplateId & 0x00F00000) == 0x00400000).ToList();
        // Monster
        List<MapTotal> monTotal = templist.Where(p => (p.ItemTemplateId & 0x00F00000) == 0x00D00000).ToList();
        
        // "x8" gives eight zero-padded lowercase hex digits, e.g. 0x1A becomes "0000001a", so the
        // key is "MAP_NAME_0000001a".
        string mapIdString = mapInfo.Ro.MapTemplateId.ToString("x8");
        SetSysFontText("PGM_MapName", Localization.Localize("MAP_NAME_" + mapIdString));
        SetSysFontText("PGM_Mapletail", Localization.Localize("MAP_DETAIL_" + mapIdString));
        SetText("PGM_MapNum", mapInfo.WorldInfo.use_stamina.ToString());
        // The clear icon is always hidden here.
        SetSpriteEnabled("PGM_MapClearIcon", false);
        
        // Items come before monsters, and each group gets its title row even when the group is
        // empty.
        AddItems(Localization.Localize("PIONEER_024"), itemTotal);
        AddItems(Localization.Localize("PIONEER_025"), monTotal);

        // Asks the list to lay out again now that all rows exist.
        list.repositionNow = true;
        
        // The icon arrives in a callback, so it can appear after Init returns.
        SetMapIcon();
    }

    /// <summary>
    /// Adds an optional title row, then one row per entry in the order given.
    /// </summary>
    void AddItems(string titleText, List<MapTotal> total)
    {
        // Without a title prefab the group's rows are added with no header.
        if(listItemStageDataTitlePrefab != null)
        {
            UIListItem newItemTitle = this.list.CreateItem(listItemStageDataTitlePrefab);
            UISysFontLabel label = newItemTitle.GetComponentInChildren<UISysFontLabel>();
            if(label != null)
            {
                label.Text = titleText;
            }
        }
        
        foreach(MapTotal t in total)
        {
            AddItem(t);
        }
    }

    /// <summary>
    /// Picks icon, name and achievement sprite from the entry's kind and clear state. A cleared
    /// entry shows its localized name with Achievement0. An uncleared item shows its "not found"
    /// name with Achievement1. An uncleared monster gets Achievement1, and its name label keeps
    /// whatever text the prefab holds.
    /// </summary>
    void AddItem(MapTotal total)
    {
        UIListItem newItem = this.list.CreateItem(listItemStageDataItemPrefab);
        StageDataItem data = newItem.GetComponent<StageDataItem>();
        
        string prefix = "ITEM_NAME_";
        // Same monster mask as the split in Init, so the icon matches the list the entry came
        // from.
        if( (total.ItemTemplateId & 0x00F00000) == 0x00D00000)
        {
            prefix = "MONSTER_NAME_";
            data.spriteIcon.spriteName = "MapData_MonIcon";
        }
        else
        {
            data.spriteIcon.spriteName = "MapData_ItemIcon";
        }
        if(mapInfo.IsClearMapTotal(total.LandmarkId, total.ItemTemplateId))
        {
            data.labelItemName.Text = Localization.Localize(prefix + total.ItemTemplateId.ToString("x8"));
            
            data.spriteState.spriteName = "MapData_Achievement0";
        }
        else
        {
            if((total.ItemTemplateId & 0x00F00000) != 0x00D00000)
            {
                data.labelItemName.Text = Localization.Localize("ITEM_NAME_NOTFOUND_" + total.ItemTemplateId.ToString("x8"));
            }
            
            data.spriteState.spriteName = "MapData_Achievement1";
        }
    }
    
    /// <summary>
    /// Does nothing when the view has no IconBg sprite.
    /// </summary>
    void SetMapIcon()
    {
        if(! Sprites.ContainsKey("IconBg"))
        {
            return;
        }
        UISprite spriteMapIcon = Sprites["IconBg"];
        
        int landmarkId = mapInfo.WorldInfo.landmark_asset_id;
        MIRORIAApp.MapAssetManager.Load("landmark/" + landmarkId.ToString("x8"), (bundle, isError) =>
            {
                if(isError || bundle == null) { return; }
                    
                GameObject icon = (GameObject.Instantiate(bundle) as GameObject);
                
                // Removes the asset's own UIPanel so only its widgets stay once the icon is
                // reparented.
                UIPanel iconPanel = icon.GetComponent<UIPanel>();
                if(iconPanel != null)
                {
                    GameObject.Destroy(iconPanel);
                }
                
                // Hides every child of the icon, so only the root object's own rendering remains.
                foreach(Transform t in icon.transform)
                {
                    t.gameObject.SetActive(false);
                }
                
                Transform spriteParent = spriteMapIcon.transform;
                
                UIWidget iconWidget = icon.GetComponent<UIWidget>();
                if(iconWidget != null)
                {
                    // Despite the names, min collects the largest corner values and max the
                    // smallest, so min - max is the icon's positive extent.
                    Vector3[] conners = iconWidget.worldCorners;
                    
                    Vector3 max = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                    Vector3 min = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                    for(int index = 0; index < 4; ++index)
                    {
                        min = Vector3.Max(conners[index], min);
                        max = Vector3.Min(conners[index], max);
                    }
                    
                    Vector3 distance = min - max;
                    float scale = 1;
                    float spriteSize = spriteMapIcon.width;
                    
                    // Fits the larger side to the sprite width and never scales up. E.g. width 100
                    // and extent (200,100) give scale 0.5, and extent (80,60) gives 1.
                    if(distance.x > distance.y)
                    {
                        scale = (distance.x > spriteSize ? (spriteSize / distance.x) : 1);
                    }
                    else
                    {
                        scale = (distance.y > spriteSize ? (spriteSize / distance.y) : 1);
                    }
                    
                    // The scale goes on the IconBg sprite's transform, which becomes the icon's
                    // parent below.
                    spriteParent.localScale = new Vector3(scale, scale, 1);
                    
                }
                
                // Setting transform.parent keeps the world transform, so the prefab's local
                // position and scale are saved and put back after the reparent.
                Vector3 iconPo = icon.transform.localPosition;
                Vector3 iconSc = icon.transform.localScale;
                
                icon.transform.parent = spriteParent;
                icon.transform.localPosition = iconPo;
                icon.transform.localScale = iconSc;
                
                // Turns off only the IconBg sprite's own drawing; the icon under its transform
                // stays visible.
                spriteMapIcon.enabled = false;
            }
        );
    }

    /// <summary>
    /// These setters skip missing or null entries, so a prefab without a named object leaves that
    /// field unset instead of throwing.
    /// </summary>
    void SetSysFontText(string objName, string text)
    {
        if(! SysFontLabels.ContainsKey(objName)) { return; }
        UISysFontLabel label = SysFontLabels[objName];
        if(label == null) { return; }
        
        label.Text = text;
    }
    
    void SetText(string objName, string text)
    {
        if(! Labels.ContainsKey(objName)) { return; }
        UILabel label = Labels[objName];
        if(label == null) { return; }
        
        label.text = text;
    }

    void SetSpriteEnabled(string objName, bool flag)
    {
        if(! Sprites.ContainsKey(objName)) { return; }
        UISprite sprite = Sprites[objName];
        if(sprite == null) { return; }
        
        sprite.enabled = flag;
    }

    /// <summary>
    /// Destroy takes effect only at the end of the frame, so the flag stops a second click in the
    /// meantime from running this again.
    /// </summary>
    void OnClickOk()
    {
        if(bFinished) { return; }
        bFinished = true;
        
        GameObject.Destroy(this.gameObject);
    }
}
