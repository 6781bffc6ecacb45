// Stand-in for Unity's UI (UnityEngine.UI): the texts, images and buttons that the scripts set.
// Not Unity's code; nothing is drawn, and a touch is a command of the start.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		float fill = 1;
		public Sprite sprite;
		public Color color = Color.white;

		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp(value, 0f, 1f); }
		}
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}
