/*
 * Shows the result dialog for a skill mix: one reward, laid out either as a ticket or as an item
 * depending on the item ID, plus a title and a button that closes it. Init must run before
 * anything else, because it fills the sprite, button and label tables that every later lookup
 * uses. The icon atlas loads asynchronously, so the icon sprite is filled after Init returns.
 */
using UnityEngine;
using MIRORIA;

public class Dialog_SkillMix : MCView
{
    public GameObject ItemRoot;
    public GameObject TicketRoot;

    override protected void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init(int itemID, int itemCount, string title)
    {
        InitInternalSprite();
        InitInternalButton();
        InitInternalSysFontLabel();

        ItemData data = new ItemData(itemID, itemCount);
        // Only the bits under 0xFF0000 decide the layout: itemID 0xA00012 masks to 0xA00000 and
        // takes the ticket branch, while 0x100012 masks to 0x100000 and takes the item branch.
        if((itemID & 0xFF0000) == 0xA00000)
        {
            ItemRoot.SetActive(false);
            TicketRoot.SetActive(true);
            MIRORIAApp.IconAssetManager.Load(data.AtlasName, (bundle, isError) => {
                if (  isError
                   || bundle == null ) {
                    return;
                }
                // The dialog may be destroyed before the atlas loads; Unity's overloaded equality
                // then makes this compare equal to null, and the sprite is left alone.
                if (this == null) {
                    return;
                }
                UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas>();
                Sprites["TicketIcon"].atlas = atlas;
                Sprites["TicketIcon"].spriteName = data.SpriteName;
            });
            Sprites["Rarity"].spriteName = data.RaritySpriteName;
            SysFontLabels["PGM_GetTicket"].Text = itemCount.ToString();
        }
        else
        {
            ItemRoot.SetActive(true);
            TicketRoot.SetActive(false);
            MIRORIAApp.IconAssetManager.Load(data.AtlasName, (bundle, isError) => {
                if (  isError
                   || bundle == null ) {
                    return;
                }
                if (this == null) {
                    return;
                }
                UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas>();
                Sprites["ItemIcon"].atlas = atlas;
                Sprites["ItemIcon"].spriteName = data.SpriteName;
            });
            SysFontLabels["PGM_GetItem"].Text = itemCount.ToString();
            SysFontLabels["PGM_ItemName"].Text = data.Name;
        }
        SysFontLabels["PGM_Txt"].Text = title;

        Buttons["Button1"].target = gameObject;
        // The button calls DidTapNext by name on this GameObject, so renaming that method breaks
        // the button.
        Buttons["Button1"].functionName = "DidTapNext";
    }

    public void DidTapNext()
    {
        // Destroying the whole GameObject closes the dialog, and no result is reported to the
        // caller.
        Object.Destroy(gameObject);
    }
}
