// Stand-in for NGUI's UITweener (NGUI not shipped): the base of tweens; nothing animates here, so playing only enables it.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public void ResetToBeginning() { }

	public void PlayForward() { enabled = true; }
}
