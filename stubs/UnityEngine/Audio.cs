// Stand-in for the Unity engine's audio (namespace UnityEngine): the device's audio is not
// rebuilt, so a source plays nothing; the names of the clips played go to EngineHost.PlayedSounds.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			EngineHost.PlayedSounds.Add(clip == null ? null : clip.name);
		}

		public void Stop()
		{
		}
	}
}
