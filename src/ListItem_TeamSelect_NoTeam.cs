/*
 * Shows an empty team slot: Init stores the slot number and its 1-based badge sprite, and a tap
 * raises DidTapEvent with that number.
 */
using System;
using UnityEngine;

public class ListItem_TeamSelect_NoTeam : MCView
{
    public int m_teamNo;

    public event Action<int> DidTapEvent;

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    public void Init(int teamNo)
    {
        m_teamNo = teamNo;

        InitInternalSprite();

        Sprites["Sprite (TeamNom1)"].spriteName = "TeamNum" + (teamNo + 1).ToString();
    }
    public void DidTapSelect()
    {
        if(DidTapEvent != null)
        {
            DidTapEvent(m_teamNo);
        }
    }
}
