/*
 * Reads touches as world points and links each to its previous position by finger id, so a fast
 * swipe yields a ray that Contains can test against bounds the finger skipped over. Each call
 * replaces the remembered list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ForestTouch
{

	public bool IsEnabled { get; set; }

	private List<TouchData> oldTouches = new List<TouchData>();

	public List<TouchData> GetTouchPoses()
	{
		List<TouchData> touches = _GetTouchPoses();
		// A second call in one frame sees unmoved fingers and so returns no rays.
		oldTouches = touches;
		return touches;
	}

	private List<TouchData> _GetTouchPoses()
	{
		List<TouchData> list = new List<TouchData>();

		if (Screen_Dock.IsSubOpen) return list;
		if (Screen_WebView.IsOpen) return list;

		Camera camera = UICamera.mainCamera;
		if (camera == null) return list;


		if (!IsEnabled) return list;

		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch t = Input.GetTouch(i);
			Vector2 pos = camera.ScreenToWorldPoint(t.position);
			TouchData td = new TouchData(t.fingerId, pos);

			var old = oldTouches.Find(p => p.Id == t.fingerId);
			if (old != null)
			{
				td.SetOldPos(old.Pos);
			}

			list.Add(td);
		}

		return list;
	}

	public class TouchData
	{
		bool bHasRay;
		float distance;

		public TouchData(int id, Vector2 pos)
		{
			Id = id;
			Pos = pos;
			bHasRay = false;
		}

		public int Id { get; private set; }

		public Vector2 Pos { get; private set; }

		public Ray Ray { get; private set; }
		/// <summary>
		/// Moves under 8 units keep no ray, so only the point is tested.
		/// </summary>
		public void SetOldPos(Vector2 pos)
		{
			distance = Vector2.Distance(pos, Pos);
			if (distance < 8)
			{
				return;
			}
			bHasRay = true;
			Ray = new Ray(pos, (Pos - pos).normalized);
		}

		public bool Contains(Bounds bounds)
		{
			if (bounds.Contains(Pos))
			{
				return true;
			}
			if (!bHasRay) return false;
			float f = 0;
			if (!bounds.IntersectRay(Ray, out f))
			{
				return false;
			}
			// Counts only hits before the current position.
			return f < distance;
		}
	}
}
