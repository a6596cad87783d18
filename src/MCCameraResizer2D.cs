using UnityEngine;

/// <summary>
/// 2DのUIカメラの画面サイズ。
/// The UI is laid out for a width of BASE_WIDTH units; the height follows the screen's aspect, so
/// ScreenSize is the visible area in UI units (e.g. 640x1136 on a 640x1136 screen, 640x960 on a
/// 1536x2304 one).
/// </summary>
public static class MCCameraResizer2D
{
	static readonly float BASE_WIDTH = 640f;		// 画面の幅(UI単位)

	public static Vector2 ScreenSize
	{
		get
		{
			return new Vector2( BASE_WIDTH, BASE_WIDTH * Screen.height / Screen.width );
		}
	}
}
