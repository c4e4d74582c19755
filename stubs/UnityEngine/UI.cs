// Stands in for the Unity engine's UI: labels and images, printed by the start rather than drawn.
namespace UnityEngine
{
	// Only the rectangle and pivot that the scripts read.
	public class RectTransform
	{
		public Rect rect;
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public enum Type { Simple, Filled }
		public enum FillMethod { Horizontal }

		public Color color = Color.white;
		public Sprite sprite;
		public Type type;
		public FillMethod fillMethod;
		public float fillAmount = 1;
		public readonly RectTransform rectTransform = new RectTransform();
	}
}
