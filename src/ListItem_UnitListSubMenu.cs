/*
 * A drop-down menu attached to a unit row, offering up to three labelled buttons. Awake subscribes
 * to the change event of the UIListItem_Open on the same object, and that event flips the arrow
 * sprite. Init then binds the row, fills whichever labels and buttons exist and sets the arrow to
 * its false state. Each button tap raises its own event and passes the bound row rather than the
 * menu.
 */
using UnityEngine;
using MiniJSON;
using System;
using MIRORIA.Net;
using MIRORIA;

// キャラ管理の操作メニュー
public class ListItem_UnitListSubMenu : MCView {
    private UIListItem_Open UIOpen;
    public event System.Action<ListItem_UnitList> DidTapEventButton1;
    public event System.Action<ListItem_UnitList> DidTapEventButton2;
    public event System.Action<ListItem_UnitList> DidTapEventButton3;
    private ListItem_UnitList m_listItem;
    
    protected override void OnDestroy() {
        DidTapEventButton1 = null;
        DidTapEventButton2 = null;
        DidTapEventButton3 = null;
        base.OnDestroy();
    }

    /// <summary>
    /// Requires a UIListItem_Open component on the same object.
    /// </summary>
    private void Awake() {
        UIOpen = gameObject.GetComponent<UIListItem_Open>();
        UIOpen.DidChangeEvent += DidChangeEvent;
    }

    public void Init(ListItem_UnitList listItem, string label1="", string label2="", string label3="") {
        m_listItem = listItem;
        InitInternalSysFontLabel();
        InitInternalButton();
        InitInternalSprite();
        // Each label and button is set only if its key exists, so a menu with fewer buttons works
        // with the same call.
        if (SysFontLabels.ContainsKey("Label_Text1")) {
            SysFontLabels["Label_Text1"].Text = label1;
        }
        if (Buttons.ContainsKey("Button1")) {
            Buttons["Button1"].target = gameObject;
            Buttons["Button1"].functionName = "DidTapButton1";
        }
        if (SysFontLabels.ContainsKey("Label_Text2")) {
            SysFontLabels["Label_Text2"].Text = label2;
        }
        if (Buttons.ContainsKey("Button2")) {
            Buttons["Button2"].target = gameObject;
            Buttons["Button2"].functionName = "DidTapButton2";
        }
        if (SysFontLabels.ContainsKey("Label_Text3")) {
            SysFontLabels["Label_Text3"].Text = label3;
        }
        if (Buttons.ContainsKey("Button3")) {
            Buttons["Button3"].target = gameObject;
            Buttons["Button3"].functionName = "DidTapButton3";
        }
        // Starts the arrow in the false state, which is mirrored.
        DidChangeEvent(false);
    }
    /// <summary>
    /// True keeps the Allow sprite at normal scale; false mirrors it horizontally by setting the x
    /// scale to -1.
    /// </summary>
    public void DidChangeEvent(bool bFlag) {
        if (bFlag) {
            Sprites["Allow"].transform.localScale = new Vector3(1f, 1f, 1f);
        } else {
            Sprites["Allow"].transform.localScale = new Vector3(-1f, 1f, 1f);
        }
    }
    /// <summary>
    /// Passes the bound row, not the menu, to the handler.
    /// </summary>
    public void DidTapButton1() {
        if(DidTapEventButton1 != null) {
            DidTapEventButton1(m_listItem);
        }
    }
    public void DidTapButton2() {
        if (DidTapEventButton2 != null) {
            DidTapEventButton2(m_listItem);
        }
    }
    public void DidTapButton3() {
        if (DidTapEventButton3 != null) {
            DidTapEventButton3(m_listItem);
        }
    }
}
