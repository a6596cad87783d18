/*
 * Holds inspector references for a comment label, its background and its scale tween.
 */
using UnityEngine;

public class CommentStatusView : MonoBehaviour
{
    public UISysFontLabel label = null;
    public UISprite spriteBg = null;
    public TweenScale tweenScale = null;
}
