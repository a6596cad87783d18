/*
 * An empty MCView subclass that declares only a constructor.
 */
using MIRORIA.Net;
using UnityEngine;

public class ListItem_UnitShopTicket : MCView
{
	public ListItem_UnitShopTicket()
	{
	}
}
