using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マイページのキャラが歩く道の点
/// </summary>
public class PathData
{
	public Vector2 point;									// 位置
	public int index;										// 点の番号
	public List<int> nearPointIndex = new List<int>();		// 歩いて行ける近くの点の番号
}

/// <summary>
/// マイページのキャラが歩く道。root の子の位置が点になり、各点は近い点とつながる。
/// </summary>
public class VillagePath
{
	// 1つの点からつなぐ近い点の数
	readonly int kNearPointNum = 2;

	public List<PathData> Pathes { get; private set; }

	public VillagePath(Transform root)
	{
		Pathes = new List<PathData>();
		foreach (Transform child in root)
		{
			PathData path = new PathData();
			path.point = child.localPosition;
			path.index = Pathes.Count;
			Pathes.Add(path);
		}

		// Each point is joined to its nearest points both ways, so a point that is nobody's
		// nearest still keeps the ways that start from it.
		foreach (PathData path in Pathes)
		{
			PathData p = path;
			List<PathData> others = Pathes.FindAll(o => o != p);
			others.Sort((a, b) => (a.point - p.point).sqrMagnitude.CompareTo((b.point - p.point).sqrMagnitude));
			for (int i = 0; i < others.Count && i < kNearPointNum; i++)
			{
				Join(p, others[i]);
			}
		}
	}

	public PathData GetPath(int index)
	{
		if (index < 0 || index >= Pathes.Count)
			return null;
		return Pathes[index];
	}

	void Join(PathData a, PathData b)
	{
		if (!a.nearPointIndex.Contains(b.index))
			a.nearPointIndex.Add(b.index);
		if (!b.nearPointIndex.Contains(a.index))
			b.nearPointIndex.Add(a.index);
	}
}
