/*
 * Empty MonoBehaviour marked to also run in edit mode.
 */
using UnityEngine;
using MIRORIA;

[ExecuteInEditMode]
public class EditorLandmarkInfo : MonoBehaviour
{

}
