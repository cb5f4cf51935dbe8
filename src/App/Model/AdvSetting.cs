/*
 * Keeps the ADV BGM and SE volumes in a process-wide setting, restored from the preferences XML
 * when the class is first used and written back on every change. Empty stored data, or data that
 * deserializes to null, falls back to the defaults of 1.0 for both volumes.
 */
namespace App.Model
{
    using UnityEngine;
    using System.Xml.Serialization;
    using App.Data;

    public static class AdvSetting
    {
        static AdvSettingInternal setting;
        
        static AdvSetting()
        {
            string xmlStr = AppPrefs.GetAdvSetting();
            if (string.IsNullOrEmpty(xmlStr))
            {
                setting = new AdvSettingInternal();
            }
            else
            {
                setting = XmlSerializableModel.Deserialize<AdvSettingInternal>(xmlStr) ?? new AdvSettingInternal();
            }
        }

        public class AdvSettingInternal : XmlSerializableModel
        {
            public float bgmVolume = 1.0f;
            public float seVolume = 1.0f;

            public void Save()
            {
                AppPrefs.SetAdvSetting(Serialize());
            }
        }

        public static float BgmVolume
        {
            set
            {
                setting.bgmVolume = value;
                // Each set serializes the whole setting and saves it at once.
                setting.Save();
            }
            get
            {
                return setting.bgmVolume;
            }
        }

        public static float SeVolume
        {
            set
            {
                setting.seVolume = value;
                setting.Save();
            }
            get
            {
                return setting.seVolume;
            }
        }
    }
}
