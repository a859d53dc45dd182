// A plain stand-in for the Unity engine, so the scripts in src/ build and run outside it:
// audio clips with a length and a source that plays them; no sound is made.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public readonly float length;

		/// <summary>Stand-in only: a silent clip of that many seconds.</summary>
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		float playedAt = float.NegativeInfinity;

		public void Play() { playedAt = Time.time; }

		/// <summary>False once a non-looping clip's length has passed since Play.</summary>
		public bool isPlaying { get { return clip != null && (loop ? playedAt > float.NegativeInfinity : Time.time < playedAt + clip.length); } }
	}
}
