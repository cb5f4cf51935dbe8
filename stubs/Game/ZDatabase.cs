// Stand-in for the game's encrypted prefs store (ZDatabase): its key and cipher are not in these sources and no cipher is written; values pass through unchanged into PlayerPrefs (DESIGN "Protected data").
using UnityEngine;

namespace ZDatabase
{
	public class ZDatabase
	{
		public static readonly ZDatabase instance = new ZDatabase();

		public void WriteEnc(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// An empty string when nothing is stored under the key.
		/// </summary>
		public string ReadEncString(string key)
		{
			return PlayerPrefs.GetString(key);
		}

		public void RemoveField(string key)
		{
			PlayerPrefs.DeleteKey(key);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Clears all of PlayerPrefs, not only the fields written here.
		/// </summary>
		public void RemoveAllFields()
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
		}
	}
}
