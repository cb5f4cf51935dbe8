using UnityEngine;
using App.Data;

namespace App.Model
{
	/// <summary>
	/// A game API answer. Every answer carries error_code, error_type and error_message; the payload
	/// fields sit beside them, and a list answer puts its items in "list".
	/// A plain APIResponse serves the calls whose callers read only Success and ErrorCode.
	/// </summary>
	public class APIResponse : AppModel
	{
		public ErrorCode error_code;
		public ErrorHandleType error_type;
		public string error_message;

		public APIResponse()
		{
		}

		public bool Success
		{
			get
			{
				return error_code == ErrorCode.None;
			}
		}

		public ErrorCode ErrorCode
		{
			get
			{
				return error_code;
			}
		}

		public ErrorHandleType ErrorHandleType
		{
			get
			{
				return error_type;
			}
		}

		/// <summary>
		/// Null means the answer is never cached.
		/// </summary>
		protected virtual string GetCacheKey()
		{
			return null;
		}

		protected virtual void SetList(AppModel[] items)
		{
		}

		public virtual APIResponse CreateNew(WWW www)
		{
			return APIResponse.Create<APIResponse>(www);
		}

		public virtual APIResponse CreateNew(string jsonText)
		{
			return APIResponse.Create<APIResponse>(jsonText);
		}

		public virtual APIResponse CreateFromCache(string id)
		{
			return null;
		}

		public string Serialize()
		{
			return JsonSerializableModel.Serialize(this);
		}

		/// <summary>
		/// Keeps the text of a successful answer under this type's cache key (and the id, when
		/// given), where CreateFromCache finds it.
		/// </summary>
		internal void SaveCache(string jsonText, string id)
		{
			string key = GetCacheKey();
			if (!Success || key == null)
			{
				return;
			}
			if (id == null)
			{
				APICache.Set(jsonText, key);
			}
			else
			{
				APICache.SetWithId(jsonText, id, key);
			}
		}

		/// <summary>
		/// A failed download becomes a retryable NetworkError answer.
		/// </summary>
		public static APIResponse Create<T>(WWW www) where T : APIResponse, new()
		{
			if (!string.IsNullOrEmpty(www.error))
			{
				T response = new T();
				response.error_code = ErrorCode.NetworkError;
				response.error_type = ErrorHandleType.Retryable;
				response.error_message = www.error;
				return response;
			}
			return Create<T>(www.text);
		}

		public static APIResponse Create<T>(string jsonText) where T : APIResponse, new()
		{
			return JsonSerializableModel.Deserialize<T>(jsonText);
		}

		public static APIResponse CreateWithList<TList, TItem>(WWW www) where TList : APIResponse, new() where TItem : AppModel
		{
			if (!string.IsNullOrEmpty(www.error))
			{
				return Create<TList>(www);
			}
			return CreateWithList<TList, TItem>(www.text);
		}

		/// <summary>
		/// SetList gets a TItem[], so overrides may cast it to their item array type.
		/// </summary>
		public static APIResponse CreateWithList<TList, TItem>(string jsonText) where TList : APIResponse, new() where TItem : AppModel
		{
			APIResponse response = Create<TList>(jsonText);
			if (response.Success)
			{
				response.SetList(JsonSerializableModel.Deserialize<ListHolder<TItem>>(jsonText).list);
			}
			return response;
		}

		public static APIResponse CreateFromCache<T>() where T : APIResponse, new()
		{
			return APICache.GetFromJson<T>(((APIResponse)new T()).GetCacheKey());
		}

		public static APIResponse CreateFromCacheById<T>(string id) where T : APIResponse, new()
		{
			return APICache.GetFromJsonWithId<T>(((APIResponse)new T()).GetCacheKey(), id);
		}

		class ListHolder<TItem>
		{
			public TItem[] list;
		}
	}
}
