// Stand-in for the Unity engine: GameObject (components, activation, tags, lookups, SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf_ = true;
		internal bool persistent;      // DontDestroyOnLoad
		internal readonly bool isPrefab;
		/// <summary>
		/// Any string is taken as a tag in this stub, whereas Unity throws when a tag is set that
		/// the project has not defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept in this stub, whereas Unity accepts only layers 0 to 31 and logs an
		/// error for others.
		/// </summary>
		public int layer { get; set; }
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			isPrefab = Host.BuildingPrefabs;
			transform = new Transform();
			Attach(transform);
			if (!isPrefab) Host.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => activeSelf_;
		public bool activeInHierarchy => !destroyed && activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelf_ == value) return;
			activeSelf_ = value;
			Activate(true);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		// ---- components ----
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			c.Activate();
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();

		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}
		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
			foreach (Transform child in transform) child.gameObject.CollectInChildren(list, includeInactive);
		}

		// ---- lookups (active scene objects only) ----
		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] parts = name.TrimStart('/').Split('/', 2);
				foreach (GameObject go in Host.objects.ToArray())
					if (go.transform.parent == null && go.name == parts[0] && go.activeInHierarchy)
					{
						Transform t = go.transform.Find(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return Host.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}
		/// <summary>
		/// An undefined tag simply finds nothing in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Host.objects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);

		// ---- messages: every script on this object with a method of that name (any access) ----
		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		// Not sent to inactive objects, as in Unity.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.destroyed) continue;
				MethodInfo m = MonoBehaviour.FindMethod(c.GetType(), methodName, value == null ? -1 : 1);
				if (m == null) continue;
				received = true;
				MonoBehaviour.Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			// Unity logs the missing receiver as an error, whereas this stub writes it through
			// Debug.Log.
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		// ---- lifecycle plumbing ----
		// Brings every component of this object (and, if deep, of its children) in line with its
		// active state: Awake the first time it is active, OnEnable/OnDisable as it turns on/off.
		internal void Activate(bool deep)
		{
			foreach (Component c in components.ToArray()) c.Activate();
			if (deep) foreach (Transform child in transform.Children()) child.gameObject.Activate(true);
		}

		internal void DestroyNow()
		{
			if (destroyed) return;
			var all = new List<GameObject>();
			Collect(all);
			foreach (GameObject go in all)
				foreach (Component c in go.components.ToArray()) c.TurnOff();
			foreach (GameObject go in all)
				foreach (Component c in go.components.ToArray()) c.CallDestroy();
			transform.DetachFromParent();
			foreach (GameObject go in all)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
				Host.objects.Remove(go);
			}
		}
		void Collect(List<GameObject> all)
		{
			all.Add(this);
			foreach (Transform child in transform.Children()) child.gameObject.Collect(all);
		}
	}
}
