// Stand-in for the Unity engine: Object, the base of every engine object, with Unity's "fake null",
// Instantiate (hierarchy cloning), Destroy and the object queries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objName = "";
		internal bool destroyed;

		public virtual string name { get => objName; set => objName = value; }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		/// <summary>
		/// Plain reference equality in this stub, whereas Unity's Equals compares as == does, so a
		/// destroyed object equals null there.
		/// </summary>
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		// ---- destroying ----
		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			if (!Host.pendingDestroy.Contains(obj)) Host.pendingDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject go) go.DestroyNow();
			else if (obj is Component c) c.DestroyNow();
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// A child object makes its root persistent in this stub, whereas Unity applies this
			// only to root objects and logs a warning for a child.
			if (go != null) go.transform.root.gameObject.persistent = true;
		}

		// ---- queries (active scene objects only) ----
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Host.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			return found.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

		// ---- cloning ----
		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// A shallow MemberwiseClone in this stub, whereas Unity copies the object's
				// serialized data.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneObjects(src, map);
			root.name = src.name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is GameObject g) CloneComponents(g, (GameObject)pair.Value, map);
			foreach (var pair in map)
				if (pair.Value is Component c && !(c is Transform)) CopyFields(pair.Key, c, map);
			Transform t = root.transform;
			Transform st = src.transform;
			t.localScale = st.localScale;
			t.position = position ?? st.position;
			t.rotation = rotation ?? st.rotation;
			root.Activate(true);
			return map[original];
		}

		static GameObject CloneObjects(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.activeSelf_ = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Transform child in src.transform)
				CloneObjects(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		static void CloneComponents(GameObject src, GameObject dst, Dictionary<Object, Object> map)
		{
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component copy = c is MonoBehaviour
					? (Component)Activator.CreateInstance(c.GetType(), true)
					: (Component)c.MemberwiseClone();
				copy.ResetState();
				if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
				dst.Attach(copy);
				map[c] = copy;
			}
		}

		// Scripts: the serialized fields (public and not [NonSerialized], or [SerializeField]).
		// Engine components: all their own fields. References into the original hierarchy point at the clones.
		static void CopyFields(Object src, Component dst, Dictionary<Object, Object> map)
		{
			bool script = dst is MonoBehaviour;
			Type stop = script ? typeof(MonoBehaviour) : typeof(Component);
			for (Type t = dst.GetType(); t != null && t != stop; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (script && !IsSerialized(f)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map, script));
				}
			if (!script) dst.OnCloned();
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			Type t = f.FieldType;
			if (t.IsArray) t = t.GetElementType();
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
			// Any struct passes in this stub, whereas Unity serializes only its own structs and
			// those marked [Serializable].
			return t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly);
		}

		static object Remap(object value, Dictionary<Object, Object> map, bool copyCollections)
		{
			switch (value)
			{
				case Object o:
					return map.TryGetValue(o, out Object m) ? m : o;
				case Array a when copyCollections || typeof(Object).IsAssignableFrom(a.GetType().GetElementType()):
					Array na = (Array)a.Clone();
					for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map, false), i);
					return na;
				case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)
						&& (copyCollections || typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0])):
					IList nl = (IList)Activator.CreateInstance(value.GetType());
					foreach (object e in l) nl.Add(Remap(e, map, false));
					return nl;
				default:
					// Other values, including instances of [Serializable] classes, are shared with
					// the original in this stub, whereas Unity gives the clone its own copy of
					// such data.
					return value;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}
