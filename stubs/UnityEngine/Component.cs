// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour, with the script lifecycle
// called by reflection on the scripts' (private) methods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool awoken, onState, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject?.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
			=> gameObject.SendMessage(methodName, value, options);

		// Called on an engine component's MemberwiseClone'd copy once its fields are remapped (Instantiate).
		internal virtual void OnCloned() { }
		// A lifecycle message (Awake, OnEnable, OnDisable, Start, OnDestroy, ...); scripts get it by reflection.
		internal virtual void Message(string method) { }
		internal virtual bool IsEnabled => true;

		internal void ResetState()
		{
			awoken = onState = started = destroyed = false;
			gameObject = null;
		}

		internal void Activate()
		{
			if (destroyed || gameObject.isPrefab) return;
			if (!awoken)
			{
				if (Host.deferAwake || !gameObject.activeInHierarchy) return;
				awoken = true;
				Message("Awake");
			}
			if (destroyed) return;
			bool on = gameObject.activeInHierarchy && IsEnabled;
			if (on && !onState) { onState = true; Message("OnEnable"); }
			else if (!on && onState) { onState = false; Message("OnDisable"); }
		}

		internal void TurnOff()
		{
			if (onState) { onState = false; Message("OnDisable"); }
		}
		internal void CallDestroy()
		{
			if (awoken) Message("OnDestroy");
		}
		internal void DestroyNow()
		{
			// A Transform is skipped without any message in this stub, whereas Unity refuses to
			// destroy a Transform and logs an error.
			if (this is Transform) return;
			TurnOff();
			CallDestroy();
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set { if (isEnabled == value) return; isEnabled = value; if (gameObject != null) Activate(); }
		}
		internal override bool IsEnabled => isEnabled;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Writes straight to the console in this stub, whereas Unity's print logs through
		/// Debug.Log.
		/// </summary>
		public static void print(object message) => Console.WriteLine(message);

		internal override void Message(string method)
		{
			MethodInfo m = FindMethod(GetType(), method, -1);
			if (m != null) Invoke(this, m, m.GetParameters().Length == 0 ? null : new object[1]);
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// The script's instance method of that name, any access, declared on it or a base script;
		// with argCount 1 a one-parameter method is preferred, else a parameterless one.
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			if (methods.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
			var candidates = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				candidates.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1));
			found = argCount == 1
				? candidates.FirstOrDefault(m => m.GetParameters().Length == 1) ?? candidates.FirstOrDefault()
				: candidates.FirstOrDefault(m => m.GetParameters().Length == 0) ?? candidates.FirstOrDefault();
			methods[(type, name, argCount)] = found;
			return found;
		}

		internal static void Invoke(MonoBehaviour target, MethodInfo m, object[] args)
		{
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}
}
