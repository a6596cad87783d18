/// <summary>
/// Four corner positions: top or bottom, combined with left or right.
/// </summary>
internal enum MBG_GRAVITY
{
	MBG_GRAVITY_TOP_LEFT,
	MBG_GRAVITY_TOP_RIGHT,
	MBG_GRAVITY_BOTTOM_LEFT,
	MBG_GRAVITY_BOTTOM_RIGHT,
}
