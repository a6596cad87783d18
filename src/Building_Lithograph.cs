/*
 * Runs the lithograph building. On click, it opens a slate view for the current main map quest, or
 * jumps to the pioneer scene if that quest's step is below 1. At Init, it turns on an Ivent_On
 * child when any quest returned by the type query is at step 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

public class Building_Lithograph : BuildingBase
{
    /// <summary> 建物種類 </summary>
    public override BuildingKind Kind
    {
        get { return BuildingKind.Lithograph; }
    }

    /// <summary>
    /// Must be set by the owner before clicks can do anything; while it is null, OnClick returns
    /// false.
    /// </summary>
    public GameObject SlateViewControllerPrefab { get; set; }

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
        SetEffect();
    }

    public override bool OnClick()
    {
        if(base.OnClick()) return false;

        if(SlateViewControllerPrefab == null) return false;

        MapQuestInfo quest = MapQuestList.GetCurrentMain(true);

        // サーバー側が内容を出してないならめくれない
        if(quest == null || quest.Template.draw_flag == 0) return false;

        // ステップが0の時はパイオニアに飛ばす
        if(quest.Ro.Step < 1)
        {
            // Tells the pioneer scene to select the main map quest.
            Hashtable options = new Hashtable();
            options[IScene.OptionKey_SelectMainMapQuest] = true;
            SceneManager.SharedInstance.GoToScene("Scene_Pioneer", options);
            return true;
        }

        // The slate view is created under the building's parent, so it is a sibling of the
        // building.
        SlateViewController slateVC = MCUIManager.CreateChildWithComponent<SlateViewController>(gameObject.transform.parent.gameObject, SlateViewControllerPrefab);
        slateVC.InitMain(quest.Ro.QuestGroupId, true);
        // The callback captures this quest, so the map scene opens this quest's map template id
        // even if the current quest changes later.
        slateVC.OnSelectPioneer = () => {
            Hashtable options = new Hashtable();
            options[IScene.OptionKey_MapId] = quest.Template.map_template_id;
            SceneManager.SharedInstance.GoToScene("Scene_PioneerMap", options);
        };

        return true;
    }
    #region マップのエフェクト
    /// <summary>
    /// フレーバーテキストエフェクト更新
    /// </summary>
    private void SetEffect()
    {
        Transform render = transform.Find("Ivent_On");
        // With no Ivent_On child, nothing is changed.
        if(render == null) return;

        GameObject renderParent = render.gameObject;

        bool bRender = false;

        List<MapQuestInfo> list = MapQuestList.GetByType(ServerDefine.PLAYER_INVALID_ID);
        // Stops at the first match. An empty list hides the effect.
        foreach(MapQuestInfo info in list)
        {
            if(info.Ro.Step == 5)
            {
                bRender = true;
                break;
            }
        }

        renderParent.SetActive(bRender);
    }
#endregion
}
