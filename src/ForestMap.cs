/*
 * Holds scene references for the forest map; ForestGrass flies caught characters from
 * moguRelayPoint0 to moguEndPoint.
 */
using UnityEngine;

public class ForestMap : MonoBehaviour
{
	public BoxCollider moguAppearRect;
	public GameObject mapRoot;
	public Transform moguEndPoint;
	public Transform moguRelayPoint0;
	public UISprite spriteUchiwa;
	public Transform AnchorDish;
	public Transform AnchorObject;

	public UIButtonMessage buttonUchiwa;
	public UIPlaySound playSoundUchiwa;
}
