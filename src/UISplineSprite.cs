using System;
using System.Collections.Generic;

using UnityEngine;
using ElbeRix.Unity;


/// <summary>
/// A sprite drawn as a band spriteWidth wide along a spline through vertexList. MakeSpline smooths
/// the points with SplineVector and cuts the band into quads; quadList holds four corners a quad,
/// in the order right-bottom, left-bottom, left-top, right-top, with "bottom" at the start of the
/// stretch. Subclasses fill the quads with the texture (RouteSprite).
/// </summary>
public class UISplineSprite : UISprite {
	// Interpolated points per control point.
	const int SplineDivide = 8;

	public List<Vector2> vertexList = new List<Vector2>();
	public List<Vector2> quadList = new List<Vector2>();

	public float spriteWidth = 16f;
	public bool bKeepTextureAspect = false;

	public void MakeSpline() {
		quadList.Clear();
		if(vertexList == null || vertexList.Count < 2) return;

		List<Vector2> points = SplineVector.Make(vertexList, SplineDivide);

		// Each point's side offset is square to the line through its neighbours, so the quads meet
		// without gaps at the bends.
		var sides = new Vector2[points.Count];
		for(int i = 0; i < points.Count; i++) {
			Vector2 dir = points[Math.Min(i + 1, points.Count - 1)] - points[Math.Max(i - 1, 0)];
			dir = dir.normalized;
			sides[i] = new Vector2(-dir.y, dir.x) * (spriteWidth * 0.5f);
		}

		for(int i = 0; i + 1 < points.Count; i++) {
			quadList.Add(points[i] - sides[i]);
			quadList.Add(points[i] + sides[i]);
			quadList.Add(points[i + 1] + sides[i + 1]);
			quadList.Add(points[i + 1] - sides[i + 1]);
		}
		mChanged = true;
	}
}
