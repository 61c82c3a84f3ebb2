// Stand-in for Unity's legacy Animation (engine absent here): states with time and speed over game time, no posing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length { get; set; }   // seconds; settable here since there is no curve data
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public WrapMode wrapMode;
		float baseTime, anchoredAt, _speed = 1f;
		bool _enabled;

		public float length { get { return clip != null ? clip.length : 0f; } }
		bool Loops { get { WrapMode w = wrapMode != WrapMode.Default ? wrapMode : (clip != null ? clip.wrapMode : WrapMode.Default); return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever; } }

		public float time
		{
			get { return _enabled ? baseTime + (Time.time - anchoredAt) * _speed : baseTime; }
			set { baseTime = value; anchoredAt = Time.time; }
		}
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
		public float speed
		{
			get { return _speed; }
			set { float t = time; _speed = value; time = t; }
		}
		public bool enabled
		{
			get { return _enabled && (Loops || (_speed >= 0f ? time < length : time > 0f)); }
			set { float t = time; _enabled = value; time = t; }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		readonly List<AnimationState> states = new List<AnimationState>();

		// A state asked for by a name with no clip gets an empty one (there is no art here).
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(x => x.name == name);
				if (s == null) { s = new AnimationState { name = name }; states.Add(s); }
				return s;
			}
		}

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public bool Play()
		{
			if (clip == null) return false;
			AnimationState s = states.Find(x => x.clip == clip) ?? this[clip.name];
			if (s.clip == null) s.clip = clip;
			return Play(s.name);
		}

		public bool Play(string name)
		{
			AnimationState s = this[name];
			foreach (AnimationState o in states) if (o != s) { o.enabled = false; o.time = 0f; }
			if (!s.enabled)
			{
				// A finished state starts over; a time set by the caller is kept.
				if (s.speed >= 0f ? s.time >= s.length : s.time <= 0f) s.time = s.speed >= 0f ? 0f : s.length;
				s.enabled = true;
			}
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; }
		}

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
	}
}
