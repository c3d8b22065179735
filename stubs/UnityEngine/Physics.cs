// Stand-in for the Unity engine: physics. Nothing is simulated (no gravity, joints or contacts):
// bodies and joints keep their data, bodies move only when the code moves them. Box colliders give
// world boxes for Physics.Raycast and for trigger detection (OnTriggerEnter) each fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public bool isKinematic;
		public bool useGravity = true;
		public bool detectCollisions = true;
		public float mass = 1f, drag;
		public RigidbodyConstraints constraints;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MovePosition(Vector3 p) { transform.position = p; }
	}

	public struct JointSpring
	{
		public float spring, damper, targetPosition;
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
	}

	public class HingeJoint : Joint
	{
		public JointSpring spring;
		public bool useSpring;
	}

	public class CharacterJoint : Joint { }
	public class FixedJoint : Joint { }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The collider's box in its own space: center, half extents (scaled), and rotation to world.
		internal virtual void Box(out Vector3 center, out Vector3 half, out Quaternion rot)
		{
			center = transform.position; half = Vector3.zero; rot = transform.rotation;
		}

		// The world axis-aligned box around it.
		internal void WorldBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c, h; Quaternion r;
			Box(out c, out h, out r);
			Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
			Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
				Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			min = c - e; max = c + e;
		}

		internal bool Live { get { return this != null && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void Box(out Vector3 c, out Vector3 half, out Quaternion rot)
		{
			Vector3 s = transform.lossyScale;
			c = transform.TransformPoint(center);
			half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
			rot = transform.rotation;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		// Trigger pairs (trigger, other) overlapping at the last step.
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// The nearest enabled box on a layer in the mask that the ray meets within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -5)
		{
			hit = new RaycastHit();
			float best = maxDistance;
			foreach (Collider col in Object.FindObjectsOfType<Collider>())
			{
				if (!col.Live || (layerMask & (1 << col.gameObject.layer)) == 0) continue;
				Vector3 c, h; Quaternion r;
				col.Box(out c, out h, out r);
				Quaternion inv = Quaternion.Inverse(r);
				Vector3 o = inv * (ray.origin - c), d = inv * ray.direction;
				float t0 = 0f, t1 = best;
				if (!Slab(o.x, d.x, h.x, ref t0, ref t1) || !Slab(o.y, d.y, h.y, ref t0, ref t1) || !Slab(o.z, d.z, h.z, ref t0, ref t1))
					continue;
				best = t0;
				hit = new RaycastHit { collider = col, point = ray.GetPoint(t0), distance = t0 };
			}
			return hit.collider != null;
		}

		// Narrows [t0, t1] to where the ray is within -h..h on one axis; false when it becomes empty.
		static bool Slab(float o, float d, float h, ref float t0, ref float t1)
		{
			if (Math.Abs(d) < 1e-8f) return o >= -h && o <= h;
			float a = (-h - o) / d, b = (h - o) / d;
			if (a > b) { float s = a; a = b; b = s; }
			if (a > t0) t0 = a;
			if (b < t1) t1 = b;
			return t0 <= t1;
		}

		// Called by the frame loop after the FixedUpdate calls of each fixed step: every enabled trigger
		// and every other enabled collider whose world boxes have come to overlap get OnTriggerEnter once.
		internal static void StepTriggers()
		{
			List<Collider> all = new List<Collider>();
			foreach (Collider col in Object.FindObjectsOfType<Collider>()) if (col.Live) all.Add(col);
			int n = all.Count;
			Vector3[] min = new Vector3[n], max = new Vector3[n];
			for (int i = 0; i < n; i++) all[i].WorldBounds(out min[i], out max[i]);

			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < n; i++)
			{
				for (int j = 0; j < n; j++)
				{
					// A pair of two triggers is counted once (i < j), and found in either order.
					if (i == j || !all[i].isTrigger || (all[j].isTrigger && j < i)) continue;
					if (all[i].gameObject == all[j].gameObject) continue;
					if (max[i].x < min[j].x || max[j].x < min[i].x || max[i].y < min[j].y || max[j].y < min[i].y
						|| max[i].z < min[j].z || max[j].z < min[i].z) continue;
					var pair = (all[i], all[j]);
					now.Add(pair);
					if (!touching.Contains(pair) && !touching.Contains((all[j], all[i]))) entered.Add(pair);
				}
			}
			touching = now;
			foreach (var (trigger, other) in entered)
			{
				if (!trigger.Live || !other.Live) continue;
				trigger.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
				if (trigger.Live && other.Live) other.gameObject.SendMessage("OnTriggerEnter", trigger, SendMessageOptions.DontRequireReceiver);
			}
		}

		internal static void ResetState() { touching.Clear(); }
	}
}
