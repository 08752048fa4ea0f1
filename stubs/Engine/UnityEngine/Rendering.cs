// Stand-in for UnityEngine rendering types: Renderer, SpriteRenderer, Sprite, Texture, Texture2D,
// Material, CanvasRenderer and Gizmos. Nothing is drawn; sizes, bounds and pixels are plain state.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public int sortingOrder;

		// Box around the transform position; a plain Renderer has no size.
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		private Vector2? mSize;

		// Unset size follows the sprite (zero without one).
		public Vector2 size
		{
			get => mSize ?? (sprite != null ? (Vector2)sprite.bounds.size : Vector2.zero);
			set => mSize = value;
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), 0f));
			}
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		private Color[] mPixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			mPixels = new Color[width * height];
		}

		public Color GetPixel(int x, int y) => mPixels[y * width + x];
		public void SetPixel(int x, int y, Color color) => mPixels[y * width + x] = color;
		public Color[] GetPixels() => (Color[])mPixels.Clone();
		public void SetPixels(Color[] colors) => mPixels = (Color[])colors.Clone();
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		// 100 pixels a world unit, as Unity's default import.
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0f));

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
	}

	public class Material : Object
	{
		// Replaced on each write, so an Instantiate copy never shares values with its original.
		private Dictionary<string, float> mFloats = new Dictionary<string, float>();

		public void SetFloat(string name, float value) => mFloats = new Dictionary<string, float>(mFloats) { [name] = value };
	}

	public class CanvasRenderer : Component { }

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
