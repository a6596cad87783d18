/*
 * A placeholder row shown in place of a unit, holding a label and a list index. Tapping it raises
 * DidTapEvent with itself, so the handler can read ItemIndex.
 */
using UnityEngine;
using MIRORIA;
using System;

/// <summary>
/// ユニットがいない表記のリストアイテム
/// </summary>
public class ListItem_UnitList_NoUnit : MCView {
    private int m_index;

    protected override void OnDestroy() {
        DidTapEvent = null;
        base.OnDestroy();
    }

    public event System.Action<ListItem_UnitList_NoUnit> DidTapEvent;

    public void Init(string label, int index = 0) {
        m_index = index;
        InitInternalSysFontLabel();
        SysFontLabels["PGM_Text"].Text = label;
    }

    public void DidTapUnit() {
        if(DidTapEvent != null) {
            DidTapEvent(this);
        }
    }

    public int ItemIndex {
        get {
            return m_index;
        }
    }
}
