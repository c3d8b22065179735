// Stand-in for the Unity engine: the uGUI components (UnityEngine.UI) the scripts read and write.
// Nothing is drawn; they keep state only.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Slider : Behaviour
	{
		public float minValue = 0f;
		public float maxValue = 1f;
		float pValue;
		public float value
		{
			get { return pValue; }
			set { pValue = Mathf.Clamp(value, minValue, maxValue); }
		}
	}
}
