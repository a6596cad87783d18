/*
 * Unity component recording whether a decoration collides and its collision width.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Utils/DecorationLandmarkInfo")]
public class DecorationLandmarkInfo : MonoBehaviour {
	public bool	isCollision;
	public int	collisionWidth;	// 当たり判定の横幅
}
