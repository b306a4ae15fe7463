// Stand-in for Unity's AudioClip and AudioSource (headless: silent clips; each clip started prints one line).
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		float _length;
		public float length { get { return _length; } }

		public AudioClip(string name = "New AudioClip", float length = 0f)
		{
			this.name = name;
			_length = Math.Max(0f, length);
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f, pitch = 1f;
		public int priority = 128;

		bool _playing;
		float _end = -1f, _oneShotEnd = -1f;

		static float Now { get { return Time.realtimeSinceStartup; } }

		static float Duration(AudioClip c, float pitch)
		{
			float p = Math.Abs(pitch);
			return p > 1e-4f ? c.length / p : c.length;
		}

		bool Live { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }

		// Playing while the clip lasts (a loop until Stop), or while a one-shot lasts.
		public bool isPlaying
		{
			get { return Live && ((_playing && clip != null && (loop || Now < _end)) || Now < _oneShotEnd); }
		}

		public void Play()
		{
			if(clip == null || !Live) return;
			_playing = true;
			_end = Now + Duration(clip, pitch);
			Host.Print("Sound: " + clip.name);
		}

		public void Stop()
		{
			_playing = false;
			_oneShotEnd = -1f;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			if(oneShot == null || !Live) return;
			_oneShotEnd = Math.Max(_oneShotEnd, Now + Duration(oneShot, pitch));
			Host.Print("Sound: " + oneShot.name);
		}
	}
}
