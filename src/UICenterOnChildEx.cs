using UnityEngine;


/// <summary>
/// Put on the content of a draggable panel: Recenter scrolls the panel so that the child nearest
/// the middle of its clip range sits in the middle (the login bonus list).
/// </summary>
public class UICenterOnChildEx : MonoBehaviour {
	void OnEnable() {
		Recenter();
	}

	public void Recenter() {
		var drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if(drag == null) return;

		Vector4 cr = drag.panel.clipRange;
		Vector3 center = drag.transform.TransformPoint(new Vector3(cr.x, cr.y, 0f));

		float best = float.MaxValue;
		Transform closest = null;
		foreach(Transform t in transform) {
			if(!NGUITools.GetActive(t.gameObject)) continue;
			float d = (t.position - center).sqrMagnitude;
			if(d < best) {
				best = d;
				closest = t;
			}
		}
		if(closest == null) return;

		Vector3 offset = drag.transform.InverseTransformPoint(closest.position) - new Vector3(cr.x, cr.y, 0f);
		if(drag.scale.x == 0f) offset.x = 0f;
		if(drag.scale.y == 0f) offset.y = 0f;
		drag.MoveRelative(new Vector3(-offset.x, -offset.y, 0f));
	}
}
