// Part of the Unity engine stand-in: AudioSource and AudioClip (no sound; playing lasts the clip's length).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length => 1;
	}

	public sealed class AudioSource : Behaviour
	{
		float start = float.NegativeInfinity;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }

		public bool isPlaying => clip != null && isActiveAndEnabled && start > float.NegativeInfinity && (loop || Engine.time - start < clip.length);

		public void Play() => start = Engine.time;
		public void Stop() => start = float.NegativeInfinity;

		internal override void OnDisableHook() => Stop();
	}
}
