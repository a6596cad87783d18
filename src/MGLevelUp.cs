/*
 * Holds the labels for the previous and new level values.
 */
using UnityEngine;

public class MgLevelUp : MonoBehaviour
{
	public UILabel labelOldLevel;
	public UILabel labelNewLevel;

}
