/*
 * Holds the inspector reference for a team timer label.
 */
using UnityEngine;

public class TeamStatusView : MonoBehaviour
{
    public UILabel labelTimer = null;
}
