// Stand-in for the Unity engine: Camera, with the real projection maths of ScreenPointToRay and
// WorldToScreenPoint (screen pixels from the bottom-left, the camera looking along its transform's +z).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;           // vertical, degrees
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;

		bool hasRect;
		Rect pRect;

		// The whole screen until set.
		public Rect pixelRect
		{
			get { return hasRect ? pRect : new Rect(0, 0, Screen.width, Screen.height); }
			set { pRect = value; hasRect = true; }
		}

		public float aspect { get { Rect r = pixelRect; return r.width / r.height; } }

		// Half extents of the view at distance 1 (perspective) or of the view box (orthographic).
		float HalfHeight { get { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			Rect r = pixelRect;
			float nx = (p.x - r.x) / r.width * 2f - 1f;
			float ny = (p.y - r.y) / r.height * 2f - 1f;
			float hh = HalfHeight, hw = hh * aspect;
			Quaternion rot = transform.rotation;
			Vector3 pos = transform.position;
			if (orthographic)
				return new Ray(pos + rot * new Vector3(nx * hw, ny * hh, nearClipPlane), rot * Vector3.forward);
			Vector3 d = new Vector3(nx * hw, ny * hh, 1f);
			return new Ray(pos + rot * (d * nearClipPlane), (rot * d).normalized);
		}

		// z of the result is the distance along the camera's forward axis.
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float hh = HalfHeight, hw = hh * aspect;
			float nx, ny;
			if (orthographic) { nx = l.x / hw; ny = l.y / hh; }
			else { nx = l.x / (l.z * hw); ny = l.y / (l.z * hh); }
			Rect r = pixelRect;
			return new Vector3(r.x + (nx + 1f) * 0.5f * r.width, r.y + (ny + 1f) * 0.5f * r.height, l.z);
		}
	}
}
