// Stand-in for NGUI's UIPlaySound (NGUI not shipped): the click sound's volume, which the game scales; nothing is heard.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public float volume = 1f;
}
