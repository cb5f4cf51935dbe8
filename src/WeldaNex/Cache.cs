namespace WeldaNex
{
	/// <summary>
	/// Text entries under one root key, kept in PlayerPrefs (see PlayerPrefsStorage), so they are
	/// still there after a restart.
	/// </summary>
	public class Cache
	{
		private readonly Storage storage;

		public Cache(string rootKeyName)
		{
			storage = new PlayerPrefsStorage(rootKeyName);
		}

		public void Set(string text, string key)
		{
			storage.WriteString(key, text);
		}

		/// <summary>
		/// Null when nothing is stored under the key.
		/// </summary>
		public string GetString(string key)
		{
			return storage.ReadString(key);
		}

		public void Delete(string key)
		{
			storage.Delete(key);
		}

		public void Clear()
		{
			storage.Clear();
		}
	}
}
