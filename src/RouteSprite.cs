/*
 * Draws a route as a textured strip along the spline built by its UISplineSprite base, repeating
 * the texture along the route and tinting black any vertex inside a collision box. SetRoute and
 * SetCollision store their input and mark the sprite changed. OnFill then walks quadList four
 * corners at a time, and Fill cuts each quad into pieces so that one texture repeat spans
 * textureSize.y units of route.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


[ExecuteInEditMode]
public class RouteSprite : UISplineSprite {
	List<Bounds> bounds = null;

	override public void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		var tex = mainTexture;
		if (tex == null) return;

		if (tex != null)
		{
			if (mSprite == null) mSprite = atlas.GetSprite(spriteName);
			if (mSprite == null) return;
			// The inner UV rect is the sprite's atlas rect with its borders removed, converted
			// below to 0–1 texture coordinates.
			mInnerUV.Set(mSprite.x + mSprite.borderLeft,
				mSprite.y + mSprite.borderTop,
				mSprite.width - mSprite.borderLeft - mSprite.borderRight,
				mSprite.height - mSprite.borderBottom - mSprite.borderTop);

			mInnerUV = NGUIMath.ConvertToTexCoords(mInnerUV, tex.width, tex.height);
		}

		Vector2 min_uv = new Vector2(mInnerUV.xMin, mInnerUV.yMin);
		Vector2 max_uv = new Vector2(mInnerUV.xMax, mInnerUV.yMax);

		float scale = 1f;

		if (bKeepTextureAspect && tex != null && tex.height != spriteWidth )
			scale = spriteWidth / (mInnerUV.height * tex.height);

		Vector2 sourceSize = new Vector2(mInnerUV.width * tex.width * scale, (mInnerUV.height * tex.height));

		// Passed by reference through every quad, so the texture continues from one quad into the
		// next.
		float uv_offset_x = 0;
		for (int i = 0; i < quadList.Count; i+=4) {
			Fill(verts, uvs, cols, quadList[i + 0], quadList[i + 1], quadList[i + 2], quadList[i + 3]
				, ref uv_offset_x , sourceSize, min_uv, max_uv, color);
		}
	}

	protected void Fill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols
		, Vector2 rb, Vector2 lb, Vector2 lt, Vector2 rt, ref float uv_offset_x
		, Vector2 textureSize, Vector2 min, Vector2 max, Color col) {

		var a = lt - lb;
		var b = rt - rb;
		var aa = a.magnitude;
		var bb = b.magnitude;
		var length = (aa + bb) * 0.5f;
		// The fraction of this quad's length that one texture repeat covers; a texture height of
		// 50 on a quad 100 long gives 0.5, so two pieces each map the full texture.
		var divCount = Mathf.Abs(textureSize.y / length);

		var offset_v = 0f;
		var offset_u = uv_offset_x; // 0 ~ 1
		var last_u = offset_u;
		while(offset_v < 1) {
			float segment = divCount;
			float u0 = offset_u;
			float v1 = offset_v + divCount;
			float u1 = offset_u + 1f;
			
			// A piece that would pass the quad's end is cut at v = 1, and its end u is scaled by
			// the share of the piece that remains.
			if (v1 > 1f) {
				u1 = (1f - offset_v) / (v1 - offset_v) + offset_u;
				v1 = 1f;
			}

			// A piece that would pass the texture's end is cut where u reaches 1, and the next
			// piece restarts at u = 0.
			if (u1 > 1f) {
				v1 = (1f - offset_u) * divCount + offset_v;
				
				segment = (v1 - offset_v);
				u1 = 1f;
				u0 = 0;
			}

			Vector2 point = Vector2.zero;
			float ry = max.y - min.y;

			point = rb + b * offset_v;
			// Route length maps to the texture's y axis, and strip width spans min.x to max.x.
			verts.Add(point); uvs.Add(new Vector2(min.x, min.y + offset_u * ry)); cols.Add(IsCollision(point) ? Color.black : color);
			point = lb + a * offset_v;
			verts.Add(point); uvs.Add(new Vector2(max.x, min.y + offset_u * ry)); cols.Add(IsCollision(point) ? Color.black : color);
			point = lb + a * v1;
			verts.Add(point); uvs.Add(new Vector2(max.x, min.y + u1 * ry)); cols.Add(IsCollision(point) ? Color.black : color);
			point = rb + b * v1;
			verts.Add(point); uvs.Add(new Vector2(min.x, min.y + u1 * ry)); cols.Add(IsCollision(point) ? Color.black : color);
			offset_v += segment;
			offset_u = u0;
			last_u = u1;
		}

		uv_offset_x = last_u;
		if(uv_offset_x > 1) uv_offset_x = 0;
	}

	bool IsCollision(Vector2 v) {
		if(bounds == null) return false;

		foreach(var b in bounds) {
			if(b.Contains(v)) return true;
		}
		return false;
	}

	public void SetRoute(List<Vector2> r) {
		vertexList = new List<Vector2>(r);
		// A two-point route gets its midpoint inserted, so MakeSpline receives three points.
		if(vertexList.Count == 2) {
			vertexList.Insert(1, (vertexList[0] + vertexList[1])/2);
		}

		MakeSpline();
		mChanged = true;
	}

	public void SetCollision(List<Bounds> b) {
		bounds = new List<Bounds>(b);
		mChanged = true;
	}
}
