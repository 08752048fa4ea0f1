// Stand-in for the PolyNav 2D navigation package (global namespace): a map that keeps its obstacles
// and answers point and path queries with boxes instead of polygons. An obstacle's box is its
// Collider2D's bounds when it has one, else its position alone. Paths are straight lines.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PolyNavObstacle : MonoBehaviour
{
	public Bounds bounds
	{
		get
		{
			var c = GetComponent<Collider2D>();
			return c != null ? c.bounds : new Bounds(transform.position, Vector3.zero);
		}
	}
}

public class PolyNav2D : MonoBehaviour
{
	public static PolyNav2D current { get; private set; }

	private readonly List<PolyNavObstacle> mObstacles = new List<PolyNavObstacle>();

	private void Awake()
	{
		current = this;
	}

	public void AddObstacle(PolyNavObstacle o)
	{
		if (!mObstacles.Contains(o)) mObstacles.Add(o);
	}

	private PolyNavObstacle ObstacleAt(Vector2 point)
	{
		foreach (var o in mObstacles)
			if (o != null && o.bounds.Contains(new Vector3(point.x, point.y, o.bounds.center.z))) return o;
		return null;
	}

	public bool PointIsValid(Vector2 point) => ObstacleAt(point) == null;

	// A point inside an obstacle moves to the nearest edge of that obstacle's box.
	public Vector2 GetCloserEdgePoint(Vector2 point)
	{
		var o = ObstacleAt(point);
		if (o == null) return point;
		Bounds b = o.bounds;
		float left = point.x - b.min.x, right = b.max.x - point.x, down = point.y - b.min.y, up = b.max.y - point.y;
		float m = Math.Min(Math.Min(left, right), Math.Min(down, up));
		if (m == left) return new Vector2(b.min.x, point.y);
		if (m == right) return new Vector2(b.max.x, point.y);
		if (m == down) return new Vector2(point.x, b.min.y);
		return new Vector2(point.x, b.max.y);
	}

	public void FindPath(Vector2 start, Vector2 end, Action<Vector2[], bool> callback)
	{
		if (PointIsValid(end)) callback(new[] { start, end }, true);
		else callback(new Vector2[0], false);
	}
}
