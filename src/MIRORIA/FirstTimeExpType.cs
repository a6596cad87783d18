/*
 * Keys for first-time screens, from push notifications through list, tank, shop and forest views.
 */
namespace MIRORIA
{
	public enum FirstTimeExpType
	{
		PushNotification,
		UNIT_LIST_TOP,
		UNIT_LIST_LEVEL_UP,
		UNIT_LIST_DISMISSAL,
		ITEM_LIST_TOP,
		TANK_TOP,
		TANK_DIALOG,
		TANK_FALL,
		OPTION_TOP,
		SHOP_TOP,
		PRESENT_TOP,
		RESULT_EVENT_POINT,
		FOREST_NEW_INFO,
	}
}
