// Stand-in for the Unity engine: legacy Animation with clips by name and their states. Nothing is
// animated: times change only when the code sets them, and Sample moves nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; }   // settable here so that the host can give a clip its length
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time;
		public bool enabled;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;   // the default clip
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		// Host helper: adds a clip of the given length under its name; the first becomes the default clip.
		public AnimationClip AddClip(string name, float length)
		{
			AnimationClip c = new AnimationClip { name = name, length = length };
			states[name] = new AnimationState { clip = c, name = name };
			if (clip == null) clip = c;
			return c;
		}

		public AnimationState this[string name]
		{
			get { AnimationState s; states.TryGetValue(name, out s); return s; }
		}

		public bool isPlaying
		{
			get { foreach (AnimationState s in states.Values) if (s.enabled) return true; return false; }
		}

		// Stops (and rewinds) the others; the played state keeps its time if it was already playing.
		public bool Play(string name)
		{
			AnimationState p = this[name];
			if (p == null) return false;
			foreach (AnimationState s in states.Values)
				if (s != p && s.enabled) { s.enabled = false; s.time = 0f; }
			p.enabled = true;
			return true;
		}

		public void Sample() { }

		internal override void OnCloned()
		{
			Dictionary<string, AnimationState> old = states;
			states = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> e in old)
				states[e.Key] = new AnimationState { clip = e.Value.clip, name = e.Value.name, time = e.Value.time, enabled = e.Value.enabled };
		}
	}
}
