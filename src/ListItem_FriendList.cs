/*
 * List row view whose Init sets up its internal system-font labels, buttons and sprites.
 */
using UnityEngine;

public class ListItem_FriendList : MCView
{
	protected override void OnDestroy ()
	{
		base.OnDestroy();
	}

    public void Init()
    {
        InitInternalSysFontLabel();
		
        InitInternalButton();
        InitInternalSprite();
    }
}
