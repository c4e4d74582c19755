// Stands in for the Unity engine's sound device, audio mixer and analytics service: each prints
// one line saying what was played, set or sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;

		public void Play()
		{
			PlayOneShot(clip);
		}

		public void PlayOneShot(AudioClip clip)
		{
			Console.WriteLine("Sound: " + clip.name);
		}
	}
}

namespace UnityEngine.Audio
{
	// Exposed parameters are kept by name; setting one exposes it.
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		public bool GetFloat(string name, out float value)
		{
			return parameters.TryGetValue(name, out value);
		}

		public bool SetFloat(string name, float value)
		{
			parameters[name] = value;
			Console.WriteLine("Mixer: " + name + " = " + value + " dB");
			return true;
		}
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Console.WriteLine("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
		}
	}
}
