/*
 * Exposes one inspector-assigned sprite, the unit anchor, and has no behavior of its own.
 */
using UnityEngine;

public class DialogGetMogrin : MonoBehaviour
{
    // NGUI components.

    public UISprite spriteUnitAnchor;

}
