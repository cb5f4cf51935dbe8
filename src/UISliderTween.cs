using UnityEngine;

/// <summary>
/// Moves a slider's value from one end to the other over a duration, then sends
/// OnFinishSliderTween to the event receiver.
/// </summary>
public class UISliderTween : MonoBehaviour
{
	public UISlider slider;
	public GameObject eventReceiver;
	public float duration = 1.0f;

	float from;
	float to;
	float startTime;
	bool playing;

	public void SetValue(float from_, float to_)
	{
		from = from_;
		to = to_;
		startTime = Time.time;
		playing = true;
		slider.value = from;
	}

	void Update()
	{
		if (!playing)
			return;

		float t = Mathf.Clamp01((Time.time - startTime) / duration);
		slider.value = from + (to - from) * t;
		if (t >= 1f)
		{
			playing = false;
			eventReceiver.SendMessage("OnFinishSliderTween");
		}
	}
}
