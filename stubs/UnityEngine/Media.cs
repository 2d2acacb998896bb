// Stand-in for Unity's audio and particle components (UnityEngine.AudioSource, AudioClip, ParticleSystem):
// no sound and no particles are made, but their state runs as in Unity: a source plays until stopped or
// its clip's length ends, emitted particles live their lifetime, so IsAlive turns false later.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class AudioListener
	{
		public static bool pause;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip ();
			clip.name = name;
			clip.length = (float)lengthSamples / frequency;
			return clip;
		}
	}

	public class AudioSource : Component
	{
		bool playing;

		public AudioClip clip;
		public bool loop;
		public float pitch = 1;
		public float time;

		public bool isPlaying { get { return playing && clip != null; } }

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position)
		{
			GameObject go = new GameObject ("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource> ();
			source.clip = clip;
			source.Play ();
			Object.Destroy (go, clip.length);
		}

		public void Play ()
		{
			playing = true;
			time = 0;
		}

		public void Stop ()
		{
			playing = false;
			time = 0;
		}

		internal override void EngineUpdate ()
		{
			if (!isPlaying) return;
			// Nothing here reads AudioListener.pause, so sources keep advancing time and stopping
			// while it is set, unlike Unity, where it pauses playing sources.
			time += Time.unscaledDeltaTime * pitch;
			if (time < clip.length) return;
			if (loop) time -= clip.length;
			else Stop ();
		}
	}

	public class ParticleSystemRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		readonly List<float> deaths = new List<float> ();
		float playedFor;
		float emitted;

		public bool playOnAwake = true;
		public bool loop = true;
		public bool enableEmission = true;
		public float duration = 5;
		public float emissionRate = 10;
		public float startLifetime = 1;
		public Color startColor = Color.white;

		public bool isPlaying { get; private set; }
		public bool isStopped { get { return !isPlaying; } }

		internal override void EngineAwake () { if (playOnAwake) Play (); }

		public void Play () { Play (true); }

		public void Play (bool withChildren)
		{
			isPlaying = true;
			playedFor = 0;
			emitted = 0;
			if (withChildren) foreach (ParticleSystem child in Children ()) child.Play (false);
		}

		public void Stop ()
		{
			isPlaying = false;
			foreach (ParticleSystem child in Children ()) child.isPlaying = false;
		}

		public void Emit (int count)
		{
			for (int i = 0; i < count; i++) deaths.Add (Time.time + startLifetime);
		}

		public bool IsAlive () { return IsAlive (true); }

		public bool IsAlive (bool withChildren)
		{
			if (isPlaying || deaths.Count > 0) return true;
			if (withChildren) foreach (ParticleSystem child in Children ()) if (child.IsAlive (false)) return true;
			return false;
		}

		IEnumerable<ParticleSystem> Children ()
		{
			foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem> (true))
				if (ps != this) yield return ps;
		}

		internal override void EngineUpdate ()
		{
			deaths.RemoveAll (d => d <= Time.time);
			if (!isPlaying || !gameObject.activeInHierarchy) return;
			playedFor += Time.deltaTime;
			if (enableEmission) {
				emitted += emissionRate * Time.deltaTime;
				for (; emitted >= 1; emitted--) Emit (1);
			}
			if (!loop && playedFor >= duration) isPlaying = false;
		}
	}
}
