/*
 * An empty MCView subclass that declares only a constructor.
 */
using MIRORIA.Net;
using UnityEngine;

public class ListItem_UnitShopMobacoin : MCView
{
	public ListItem_UnitShopMobacoin()
	{
	}
}
