using UnityEngine;

/// <summary>
/// Plays the music through one AudioSource, on an object made on first use.
/// </summary>
public class AudioController : MonoBehaviour {
	private static AudioController controller;

	public static AudioController instance
	{
		get
		{
			if(controller == null)
			{
				controller = new GameObject("AudioController").AddComponent<AudioController>();
			}
			return controller;
		}
	}

	public void play(AudioType type)
	{
		AudioSource source = GetComponent<AudioSource>();
		if(source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
		}
		source.clip = Resources.Load("music/" + type) as AudioClip;
		source.Play();
	}
}
