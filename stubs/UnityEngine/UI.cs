// Part of the plain stand-in for the Unity engine (not rebuilt): the UI components that the game's
// scripts use, holding their values without drawing anything.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : MonoBehaviour
	{
		public enum Type { Simple, Filled }

		public Sprite sprite;
		public Color color = Color.white;
		public float fillAmount = 1;
		public Type type;

		public RectTransform rectTransform
		{
			get { return (RectTransform)transform; }
		}
	}

	public class InputField : MonoBehaviour
	{
		public string text = "";
		public Text textComponent;
		public bool interactable = true;
	}

	public class GridLayoutGroup : MonoBehaviour
	{
		public RectOffset padding = new RectOffset();
		public Vector2 cellSize;
		public Vector2 spacing;
	}

	public class Outline : MonoBehaviour
	{
	}
}
