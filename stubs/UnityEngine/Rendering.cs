// Stands in for the Unity engine: the camera, sprites and textures. Nothing is drawn; the start
// prints what the screen would show.
using System.Linq;

namespace UnityEngine
{
	// An orthographic camera whose view is 10 world units high.
	public class Camera : Component
	{
		const float orthographicSize = 5;

		// The first camera of an active object.
		public static Camera main => GameObject.scene.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		static float UnitsPerPixel => 2 * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			var camera = transform.position;
			return new Vector3(camera.x + (point.x - Screen.width / 2f) * UnitsPerPixel, camera.y + (point.y - Screen.height / 2f) * UnitsPerPixel, camera.z + point.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			var camera = transform.position;
			return new Vector3((point.x - camera.x) / UnitsPerPixel + Screen.width / 2f, (point.y - camera.y) / UnitsPerPixel + Screen.height / 2f, point.z - camera.z);
		}
	}

	public class Sprite : Object
	{
		public Rect rect;
		public float pixelsPerUnit = 100;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { rect = rect, pixelsPerUnit = pixelsPerUnit };
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public enum TextureFormat { ARGB32 }
	public enum TextureWrapMode { Clamp }
	public enum FilterMode { Point }

	public class Texture2D : Object
	{
		public readonly int width, height;
		public TextureWrapMode wrapMode;
		public FilterMode filterMode;
		readonly Color[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			pixels[y * width + x] = color;
		}

		public Color GetPixel(int x, int y)
		{
			return pixels[y * width + x];
		}

		// Unity uploads the pixels to the graphics card here; with no card there is nothing to do.
		public void Apply()
		{
		}
	}
}
