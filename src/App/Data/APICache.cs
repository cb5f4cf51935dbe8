/*
 * Stores API response JSON in a WeldaNex.Cache under one root key and rebuilds typed responses
 * from it on demand.
 */
using App.Model;

namespace App.Data
{
	public static class APICache
	{
		private const string RootKeyName = "ApiCache";
		private static readonly WeldaNex.Cache cache = new WeldaNex.Cache(RootKeyName);

		public static void Set(string text, string key)
		{
			cache.Set(text, key);
		}

		/// <summary>
		/// cacheするKeyはResponseの種類ごとにmodel,management_cを渡す
		/// </summary>
		public static T GetFromJson<T>(string key) where T : APIResponse, new()
		{
			string jsonText = cache.GetString(key);

			if (string.IsNullOrEmpty(jsonText))
				return null;

			// A spare T exists only to call CreateNew, which builds the response from the JSON. If
			// the built object is not a T, the cast yields null.
			T manager = new T();
			T response = manager.CreateNew(jsonText) as T;

			return response;
		}

		/// <summary>
		/// ID単位で欲しい場合
		/// </summary>
		public static void SetWithId(string jsonText, string id, string key)
		{
			// The id is appended to the key with no separator, so key "item" with id "7" is stored
			// under "item7".
			Set(jsonText, key + id);
		}
		public static T GetFromJsonWithId<T>(string key, string id) where T : APIResponse, new()
		{
			return GetFromJson<T>(key + id);
		}

		//削除//
		public static void Delete(string key)
		{
			cache.Delete(key);
		}

		//クリア//
		public static void Clear()
		{
			cache.Clear();
		}
	}
}
