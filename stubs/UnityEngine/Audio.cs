// Stand-ins for Unity's AudioClip and AudioSource. Nothing is heard: a source plays for its clip's
// length in engine time, a looping one until stopped. Not the real engine.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public int channels { get; private set; }

		/// <summary>
		/// A blank clip of that many samples: its length is samples / frequency seconds.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.channels = channels;
			clip.frequency = frequency;
			clip.length = (float)lengthSamples / frequency;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public float dopplerLevel = 1f;
		public float time;

		bool playing;
		float startedAt;

		/// <summary>
		/// The last clip given to PlayOneShot, and how many one-shots were played.
		/// </summary>
		public AudioClip lastOneShot { get; private set; }
		public int oneShotCount { get; private set; }

		public bool isPlaying
		{
			get
			{
				if (!playing || clip == null) return false;
				if (loop) return true;
				return Time.time - startedAt < clip.length - time;
			}
		}

		public void Play()
		{
			playing = true;
			startedAt = Time.time;
		}

		public void Stop() { playing = false; }
		public void Pause() { playing = false; }

		public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			lastOneShot = oneShot;
			oneShotCount++;
		}

		void Awake()
		{
			if (playOnAwake && clip != null) Play();
		}
	}
}
