/*
 * Declares an MCView subclass that adds no members of its own.
 */
using UnityEngine;
using MIRORIA;

public class ListItem_MaterialList : MCView
{
}
