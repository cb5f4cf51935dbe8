using UnityEngine;

/// <summary>
/// The scene's sound-effect player (its AudioSource), for sounds not played by a button's
/// UIPlaySound.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundManage : MonoBehaviour
{
	/// <summary>
	/// Null when the scene has none.
	/// </summary>
	public static SoundManage GetAudioSourceInstance()
	{
		return FindObjectOfType<SoundManage>();
	}

	public void SetSEVolume(float volume)
	{
		GetComponent<AudioSource>().volume = volume;
	}
}
