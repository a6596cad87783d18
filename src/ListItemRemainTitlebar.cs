/*
 * Holds the label that DialogRemains fills with a section title.
 */
using UnityEngine;

public class ListItemRemainTitlebar : MonoBehaviour
{
	public UISysFontLabel labelTitle;
}
