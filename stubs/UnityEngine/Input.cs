// Stand-in for the Unity engine: touch input. The host sets the touches that every following frame
// sees (Input.SetTouches) until it sets them again.
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }       // screen pixels, y from the bottom
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] current = new Touch[0];

		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static Touch GetTouch(int index) { return current[index]; }

		// Host: the touches of the following frames.
		public static void SetTouches(params Touch[] touches) { current = (Touch[])touches.Clone(); }

		internal static void ResetState() { current = new Touch[0]; }
	}
}
