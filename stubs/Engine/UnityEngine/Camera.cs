// Stand-in for UnityEngine.Camera: an orthographic camera looking along +z without rotation.
// Screen points are pixels from the bottom left; the camera's transform position is the view centre.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (var c in EngineLoop.FindObjectsOfType<Camera>())
					if (c.enabled) return c;
				return null;
			}
		}

		public float aspect => (float)Screen.width / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				c.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize,
				c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(((position.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
				((position.y - c.y) / (2f * orthographicSize) + 0.5f) * Screen.height,
				position.z - c.z);
		}
	}
}
