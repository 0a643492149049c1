// Stand-in for Unity's UI (not Unity itself): what the scripts read and set, and what a player sees.
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public enum Type { Simple, Filled }
		public Type type;
		public Sprite sprite;
		public Color color = Color.white;
		public float fillAmount = 1;
	}

	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Slider : Behaviour
	{
		public float value;
	}

	public class Scrollbar : Behaviour
	{
		public float value;
	}
}
