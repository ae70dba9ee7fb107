using UnityEngine;

namespace SoundsSystem
{
	public enum E_InteractEvents
	{
		button_click,
		button_warning,
		buy_click,
		take_prize,
		upgrade_skill,
		use_buff,
		wrong_click
	}

	/// <summary>
	/// Plays the sound of a tap or another interaction.
	/// </summary>
	public static class SoundHelper
	{
		public static void PlayInteractSound(E_InteractEvents a_event)
		{
			ResourceSingletonBehaviour<AudioSystem>.instance.PlaySound(a_event.ToString());
		}
	}

	/// <summary>
	/// The game's audio source: plays the sounds from Resources/Sounds and stops the music.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class AudioSystem : MonoBehaviour
	{
		private const string SOUNDS_PATH = "Sounds/";

		public void PlaySound(string a_name)
		{
			GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip>(SOUNDS_PATH + a_name));
		}

		public void StopMusic()
		{
			GetComponent<AudioSource>().Stop();
		}
	}
}
