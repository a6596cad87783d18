/*
 * Empty MonoBehaviour marked to also run in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MapEditor : MonoBehaviour
{
}
