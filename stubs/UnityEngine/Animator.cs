// Part of the Unity engine stand-in: Animator playing declared clips and firing their animation events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
		public string stringParameter;
		public float floatParameter;
	}

	public sealed class AnimationClip : Object
	{
		public float length;
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; }
		internal AnimatorStateInfo(float normalizedTime) { this.normalizedTime = normalizedTime; }
	}

	public sealed class Animator : Behaviour
	{
		sealed class Clip { public string name; public float length; public bool loop; public AnimationEvent[] events; }

		List<Clip> clips = new List<Clip>();
		Clip current;
		float t;
		bool fresh;

		public float speed { get; set; } = 1;

		public void AddClip(string stateName, float length, params AnimationEvent[] events) => AddClip(stateName, length, false, events);
		public void AddClip(string stateName, float length, bool loop, params AnimationEvent[] events)
		{
			clips.Add(new Clip { name = stateName, length = length, loop = loop, events = events.OrderBy(e => e.time).ToArray() });
		}

		internal override void OnEnableHook() => Switch(clips.FirstOrDefault(), 0);
		internal override void OnDisableHook() => current = null;

		void Switch(Clip clip, float normalizedTime)
		{
			current = clip;
			t = clip == null ? 0 : normalizedTime * clip.length;
			fresh = true;
		}

		/// <summary>
		/// Switches to the state at once and ignores transitionDuration and layer, unlike Unity,
		/// which blends into the new state over the given duration.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			var clip = clips.FirstOrDefault(c => c.name == stateName);
			if (clip == null) { Debug.LogWarning("Animator.CrossFade: state '" + stateName + "' could not be found."); return; }
			Switch(clip, normalizedTime < 0 ? 0 : normalizedTime);
		}

		/// <summary>
		/// layerIndex is ignored, and Tick wraps a looping clip's time back to the start, so
		/// normalizedTime stays below 1 here, unlike Unity, where its integer part counts completed
		/// loops.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
			new AnimatorStateInfo(current == null ? 0 : current.length <= 0 ? 1 : t / current.length);

		internal override bool Ticking => current != null && !current.loop && (t < current.length || fresh);

		internal override void Tick(float dt)
		{
			var clip = current;
			if (clip == null) return;
			float from = t, to = t + dt * speed;
			bool first = fresh;
			fresh = false;
			if (!clip.loop && from >= clip.length && !first) return;
			if (!clip.loop) to = System.Math.Min(to, clip.length);
			Fire(clip, from, to, first);
			if (clip.loop && clip.length > 0 && to >= clip.length)
			{
				to -= clip.length;
				Fire(clip, 0, to, true);
			}
			if (current == clip) t = to;
		}

		void Fire(Clip clip, float from, float to, bool inclusive)
		{
			foreach (var e in clip.events)
				if ((e.time > from || inclusive && e.time >= from) && e.time <= to && current == clip && isActiveAndEnabled)
					foreach (var b in GetComponents<MonoBehaviour>())
					{
						var m = MonoBehaviour.Method(b.GetType(), e.functionName);
						if (m == null) continue;
						var p = m.GetParameters().FirstOrDefault()?.ParameterType;
						object arg = p == typeof(int) ? e.intParameter : p == typeof(string) ? e.stringParameter : p == typeof(float) ? e.floatParameter : p == typeof(AnimationEvent) ? e : null;
						b.Call(e.functionName, arg);
					}
		}
	}
}
