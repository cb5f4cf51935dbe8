using UnityEngine;

/// <summary>
/// The scene's background music, played from the AudioSource beside it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class BgmPlayer : MonoBehaviour
{
	public float Volume
	{
		get { return GetComponent<AudioSource>().volume; }
		set { GetComponent<AudioSource>().volume = value; }
	}

	/// <summary>
	/// Starts the music unless it is already playing.
	/// </summary>
	public void PlayAuto()
	{
		var source = GetComponent<AudioSource>();
		if (!source.isPlaying)
			source.Play();
	}
}
