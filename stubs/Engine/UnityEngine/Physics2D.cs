// Stand-in for UnityEngine.Physics2D, RaycastHit2D and Collider2D: only the point test the game
// does (a ray with zero direction) against axis-aligned boxes around the collider's position.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public Vector2 size = Vector2.one;

		public Bounds bounds => new Bounds((Vector3)((Vector2)transform.position + offset), new Vector3(size.x, size.y, 0f));
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
	}

	public static class Physics2D
	{
		// The first active, enabled collider whose box holds the origin; the direction is not used.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			foreach (var c in EngineLoop.FindObjectsOfType<Collider2D>())
			{
				if (!c.enabled) continue;
				Bounds b = c.bounds;
				if (origin.x >= b.min.x && origin.x <= b.max.x && origin.y >= b.min.y && origin.y <= b.max.y)
					return new RaycastHit2D { collider = c, point = origin };
			}
			return new RaycastHit2D();
		}
	}
}
