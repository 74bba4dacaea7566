// Stand-in for the Unity engine's Animation, AnimationState, AnimationCurve and Keyframe (no rendering/physics/sound): states (placeholder clips of 1 s for names without art) whose time advances each frame; curves evaluated as the engine does.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationState
	{
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 1f; }
			set { time = value * length; }
		}
	}

	public class Animation : Behaviour, IEnumerable, ITicking
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }

		// The art is not there: a name with no clip gets a placeholder clip (1 s) so that the scripts' timing runs.
		AnimationState State(string name)
		{
			if (name == null) return null;
			if (!m_States.TryGetValue(name, out AnimationState s))
			{
				AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
				s = new AnimationState { name = name, clip = c, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode };
				m_States[name] = s;
			}
			return s;
		}

		public AnimationState this[string name] { get { return State(name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			m_States[newName] = new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : wrapMode };
		}

		public bool isPlaying
		{
			get { foreach (AnimationState s in m_States.Values) if (s.enabled) return true; return false; }
		}

		public bool IsPlaying(string name) { AnimationState s = State(name); return s != null && s.enabled; }

		public bool Play() { return clip != null && Play(clip.name); }

		// the other states stop; the played one starts from the beginning
		public bool Play(string animation)
		{
			AnimationState s = State(animation);
			if (s == null) return false;
			foreach (AnimationState o in m_States.Values) o.enabled = false;
			s.time = 0f;
			s.enabled = true;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Stop() { foreach (AnimationState s in m_States.Values) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = State(name); if (s != null) { s.enabled = false; s.time = 0f; } }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States.Values).GetEnumerator(); }

		// A clip that does not loop stops at its end and keeps its last time (normalizedTime 1).
		void ITicking.Tick(float deltaTime)
		{
			foreach (AnimationState s in m_States.Values)
			{
				if (!s.enabled) continue;
				s.time += deltaTime * s.speed;
				if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.wrapMode == WrapMode.ClampForever) continue;
				if (s.time >= s.length) { s.time = s.length; s.enabled = false; }
			}
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public AnimationCurve() : this(new Keyframe[0]) { }

		public int length { get { return keys.Length; } }

		// Hermite between neighbouring keys, clamped to the end keys outside them.
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			Keyframe last = keys[keys.Length - 1];
			if (time >= last.time) return last.value;
			int i = 1;
			while (keys[i].time < time) i++;
			Keyframe k0 = keys[i - 1], k1 = keys[i];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * k0.outTangent * dt
				+ (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * k1.inTangent * dt;
		}
	}
}
