/*
 * Shows one item's name with its count, its rarity sprite and an icon loaded asynchronously from
 * the item's atlas bundle, and calls an optional callback when the button is tapped. Init stores
 * the item and callback, wires every control by name, and points the button at DidTapNext.
 * DidTapNext runs the callback and then destroys the dialog. Init must run before the button can
 * be tapped, since the button's target and message are only set there.
 */
using System;
using UnityEngine;
using MIRORIA.Net;

namespace MIRORIA
{
	public class Dialog_UnitShopBonus : MCView
	{
        //--------------------------------------------------
        // Function definitions.
        //--------------------------------------------------
        private System.Action m_didNext = null;
        private MIRORIA.ItemData m_itemData = null;

        //--------------------------------------------------
        // Common unity event.
        //--------------------------------------------------
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        //--------------------------------------------------
        // Public methods.
        //--------------------------------------------------
        public void Init(MIRORIA.ItemData itemData, System.Action didNext = null)
        {
            m_itemData = itemData;
            m_didNext = didNext;

            InitInternalSprite();
            InitInternalButton();
            InitInternalSysFontLabel();

            SysFontLabels["PGM_ItemName"].Text = m_itemData.NameWithCount;

            // The icon arrives later through the asset manager's callback, so the dialog may
            // already be gone when it fires. A failed or empty load just leaves the icon sprite
            // unchanged.
            MIRORIAApp.IconAssetManager.Load(
                m_itemData.AtlasName,
                delegate(UnityEngine.Object bundle, bool isError)
                {
                    if (isError || bundle == null) return;
                    // Unity's overloaded equality makes a destroyed component compare equal to
                    // null, so a dialog closed before its icon loads skips touching its sprites.
                    if (this == null) return;
                    // The bundle is expected to be a GameObject carrying a UIAtlas. The sprite
                    // name is applied after the atlas so that it resolves inside the new atlas.
                    UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas>();
                    Sprites["ItemIcon"].atlas = atlas;
                    Sprites["ItemIcon"].spriteName = m_itemData.SpriteName;
                }
            );
            
            Sprites["RarityIcon"].spriteName = m_itemData.RaritySpriteName;

            // The button sends the message "DidTapNext" by name to this GameObject, so renaming
            // that method breaks the tap handling without any compile error.
            Buttons["Button1"].target = gameObject;
            Buttons["Button1"].functionName = "DidTapNext";
        }

        private void DidTapNext()
        {
            if (m_didNext != null)
            {
                m_didNext();
            }
            // The callback runs before the dialog is destroyed, so it can still read this dialog's
            // state.
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
