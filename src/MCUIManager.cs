using UnityEngine;

/// <summary>
/// UIの生成と親子付け。子はプレハブ(または元)のローカルの位置、回転、拡大率とレイヤーを保つ。
/// </summary>
public static class MCUIManager
{
	/// <summary>
	/// プレハブを複製して parent の子にする。parent が null ならルートに置く
	/// </summary>
	public static GameObject CreateChild( GameObject parent, GameObject prefab )
	{
		GameObject go = Object.Instantiate( prefab ) as GameObject;
		return AddChild( parent, go );
	}

	/// <summary>
	/// プレハブを複製して parent の子にし、T を返す
	/// </summary>
	public static T CreateChildWithComponent<T>( GameObject parent, GameObject prefab ) where T : Component
	{
		return CreateChild( parent, prefab ).GetComponent<T>();
	}

	/// <summary>
	/// go を parent の子にする
	/// </summary>
	public static GameObject AddChild( GameObject parent, GameObject go )
	{
		if ( parent == null )
		{
			return go;
		}

		// Parenting keeps the world pose, so the local one is put back afterwards.
		Transform t = go.transform;
		Vector3 position = t.localPosition;
		Quaternion rotation = t.localRotation;
		Vector3 scale = t.localScale;

		t.parent = parent.transform;
		t.localPosition = position;
		t.localRotation = rotation;
		t.localScale = scale;

		return go;
	}
}
