/*
 * Holds the name label, icon sprite and state sprite for one stage-data row.
 */
using UnityEngine;

public class StageDataItem : MonoBehaviour
{
    public UISysFontLabel labelItemName;
    public UISprite spriteIcon;
    public UISprite spriteState;
}
