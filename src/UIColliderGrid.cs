using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// Stacks its children downwards in name order, each taking the height of its BoxCollider, so rows
/// of different heights sit edge to edge (the log lists). A child's collider top is put at the
/// running y; a child without a collider takes no room.
/// </summary>
public class UIColliderGrid : MonoBehaviour {
	public bool hideInactive = true;	// 非アクティブのものは位置決め計算しないフラグ
	public bool repositionNow = false;

	void Start() {
		Reposition();
	}

	void Update() {
		if(repositionNow) {
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition() {
		var list = new List<Transform>();
		foreach(Transform t in transform) {
			if(hideInactive && !NGUITools.GetActive(t.gameObject)) continue;
			list.Add(t);
		}
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		float y = 0f;
		foreach(Transform t in list) {
			BoxCollider[] boxes = t.GetComponents<BoxCollider>();
			float top = 0f;
			float height = 0f;
			if(boxes.Length > 0) {
				top = (boxes[0].center.y + boxes[0].size.y * 0.5f) * t.localScale.y;
				height = boxes[0].size.y * t.localScale.y;
			}
			t.localPosition = new Vector3(t.localPosition.x, y - top, t.localPosition.z);
			y -= height;
		}

		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if(drag != null) drag.UpdateScrollbars(true);
	}
}
