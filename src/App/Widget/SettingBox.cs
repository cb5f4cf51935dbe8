/*
 * Edits BGM and SE volume with two sliders. It copies their values into Session, pushes the new
 * settings to the AdvController, and writes the engine's system save data whenever the box is
 * hidden.
 */
using UnityEngine;


using Utage;

using App.Controller;
using App.Model;

namespace App.Widget
{
	public class SettingBox : SingletonWidget<SettingBox>
	{
		public UISlider bgmVolumeSlider;
		public UISlider seVolumeSlider;

		[SerializeField]
		AdvEngine engine;

		bool initialized;
		public AdvEngine Engine
		{
			get
			{
				return engine ?? (engine = FindObjectOfType<AdvEngine>());
			}
		}

		void OnEnable()
		{
			bgmVolumeSlider.value = Session.BgmVolume;
			seVolumeSlider.value = Session.SeVolume;

			// initialized turns true only after the sliders have been loaded from Session. Change
			// events fired by that loading are therefore ignored rather than written back.
			initialized = true;
		}

		void OnDisable()
		{
			Engine.SystemSaveData.Write();

			initialized = false;
		}

		public void OnChangeValues()
		{
			if(!initialized)
				return;

			Debug.Log("Change Slider Value");

			Session.BgmVolume = bgmVolumeSlider.value;
			Session.SeVolume = seVolumeSlider.value;

			Controller<AdvController>.Instance.UpdateAdvVolumeSetting();
			Controller<AdvController>.Instance.UpdateVolumeSetting();
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Close()
		{
			gameObject.SetActive(false);
		}
	}
}
