// Stand-in for LWF for Unity's sample player component (plugin not shipped): a timed animation that reports its end; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class LWFSampleObject : MonoBehaviour
{
	/// <summary>
	/// Scene wiring: after playSeconds of game time from its start, endMessage goes to this object.
	/// </summary>
	public GameObject endMessageTarget;
	public string endMessage = "OnLWFEnd";
	public float playSeconds = 3f;

	public Dictionary<string, Texture2D> Textures { get; } = new Dictionary<string, Texture2D>();

	void Start()
	{
		Invoke("PlayEnd", playSeconds);
	}

	void PlayEnd()
	{
		if (endMessageTarget != null)
			endMessageTarget.SendMessage(endMessage, null, SendMessageOptions.DontRequireReceiver);
	}

	public void ChangeTexture(Texture2D texture, string textureName)
	{
		Textures[textureName] = texture;
	}
}
