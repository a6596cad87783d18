// Stand-in for NGUI's UIImageButton (NGUI 3.0): a button that shows one of four sprites of its
// target for its state. Enabling or disabling it switches the sprite (and its collider, as in NGUI).

using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	[SerializeField] bool mIsEnabled = true;

	public bool isEnabled
	{
		get { return mIsEnabled; }
		set
		{
			mIsEnabled = value;
			Collider col = collider;
			if (col != null) col.enabled = value;
			if (target != null) target.spriteName = value ? normalSprite : disabledSprite;
		}
	}
}
