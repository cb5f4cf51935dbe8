using System;
using System.Collections.Generic;
using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// Keeps each entry in PlayerPrefs, base64-encoded under "rootKeyName/key", so it survives a
	/// restart. PlayerPrefs cannot list its keys, so the root key itself holds the entry keys,
	/// one a line, for Clear.
	/// </summary>
	public class PlayerPrefsStorage : Storage
	{
		public PlayerPrefsStorage(string rootKeyName_) : base(rootKeyName_)
		{
		}

		public override bool Write(string key, byte[] bytes)
		{
			PlayerPrefs.SetString(PrefsKey(key), Convert.ToBase64String(bytes));
			List<string> keys = Keys;
			if (!keys.Contains(key))
			{
				keys.Add(key);
				Keys = keys;
			}
			PlayerPrefs.Save();
			return true;
		}

		public override byte[] ReadBytes(string key)
		{
			string prefsKey = PrefsKey(key);
			if (!PlayerPrefs.HasKey(prefsKey))
			{
				return null;
			}
			return Convert.FromBase64String(PlayerPrefs.GetString(prefsKey));
		}

		public override void Delete(string key)
		{
			PlayerPrefs.DeleteKey(PrefsKey(key));
			List<string> keys = Keys;
			if (keys.Remove(key))
			{
				Keys = keys;
			}
			PlayerPrefs.Save();
		}

		public override void Clear()
		{
			foreach (string key in Keys)
			{
				PlayerPrefs.DeleteKey(PrefsKey(key));
			}
			PlayerPrefs.DeleteKey(rootKeyName);
			PlayerPrefs.Save();
		}

		private string PrefsKey(string key)
		{
			return rootKeyName + "/" + key;
		}

		private List<string> Keys
		{
			get
			{
				string lines = PlayerPrefs.GetString(rootKeyName);
				return new List<string>(lines.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
			}
			set
			{
				PlayerPrefs.SetString(rootKeyName, string.Join("\n", value.ToArray()));
			}
		}
	}
}
