// Stand-in for NGUI's NGUITools (NGUI 3.0): helpers for building and walking the UI tree.
// PlaySound is silent (the stand-in has no audio).

using UnityEngine;

static public class NGUITools
{
	/// <summary>
	/// The volume PlaySound would play at (0 mutes); kept, as there is no audio to scale.
	/// </summary>

	static public float soundVolume = 1f;

	/// <summary>
	/// Would play the clip once; the stand-in has no audio, so nothing plays.
	/// </summary>

	static public AudioSource PlaySound (AudioClip clip) { return null; }

	/// <summary>
	/// A fresh child of parent, at its origin, on its layer.
	/// </summary>

	static public GameObject AddChild (GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(parent, go);
		return go;
	}

	/// <summary>
	/// A copy of prefab made a child of parent, at its origin, on its layer.
	/// </summary>

	static public GameObject AddChild (GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null) Attach(parent, go);
		return go;
	}

	static void Attach (GameObject parent, GameObject go)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>
	/// Whether go exists and is active in the hierarchy.
	/// </summary>

	static public bool GetActive (GameObject go) { return go != null && go.activeInHierarchy; }

	/// <summary>
	/// Activates or deactivates go. Activating also activates the children when none of them is
	/// active, down the tree.
	/// </summary>

	static public void SetActive (GameObject go, bool state)
	{
		if (go == null) return;
		go.SetActive(state);
		if (!state) return;

		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i)
			if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; ++i)
			SetActive(t.GetChild(i).gameObject, true);
	}

	/// <summary>
	/// Puts go and everything under it on the layer.
	/// </summary>

	static public void SetLayer (GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform) SetLayer(child.gameObject, layer);
	}

	/// <summary>
	/// The nearest T at or above go.
	/// </summary>

	static public T FindInParents<T> (GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T[] comps = t.GetComponents<T>();
			if (comps.Length > 0) return comps[0];
		}
		return null;
	}

	/// <summary>
	/// Fits the box to the widget on its object, or else to the widgets under it (inactive ones too
	/// when considerInactive).
	/// </summary>

	static public void UpdateWidgetCollider (BoxCollider box, bool considerInactive)
	{
		if (box == null) return;
		UIWidget[] own = box.gameObject.GetComponents<UIWidget>();
		Bounds b;
		if (own.Length > 0)
		{
			Vector3[] corners = own[0].localCorners;
			b = new Bounds((corners[0] + corners[2]) * 0.5f, corners[2] - corners[0]);
		}
		else b = NGUIMath.CalculateRelativeWidgetBounds(box.transform, considerInactive);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
	}
}
