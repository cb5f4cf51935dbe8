using System.Collections;
using System.Linq;
using UnityEngine;

namespace App.Data
{
	/// <summary>
	/// Downloads a bundle from BaseConfig.AssetServer + path, opens it with AssetBundleDecoder and
	/// hands its assets to the callback. Callers retry on their own, so nothing is retried here.
	/// </summary>
	public class AssetBundleLoader : MonoBehaviour
	{
		public enum ErrorCode
		{
			None = 0,
			NetworkError,
			DecodeError,
			NotFound,
		}

		public class Result
		{
			public ErrorCode errorCode;
			public ErrorHandleType errorType;
			public Object[] allAssets;
			public Object mainAsset;

			public T GetAsset<T>() where T : Object
			{
				return allAssets.OfType<T>().FirstOrDefault();
			}

			/// <summary>
			/// The first asset with that name (the file name without extension), or null.
			/// </summary>
			public Object GetAsset(string name)
			{
				return allAssets.FirstOrDefault(a => a.name == name);
			}
		}

		/// <summary>
		/// When owner is destroyed before the download ends, the callback is skipped. A failed
		/// download is retryable; a missing or unreadable bundle is fatal.
		/// </summary>
		public void Load(string path, System.Action<Result> callback, GameObject owner)
		{
			StartCoroutine(CoLoad(path, callback, owner));
		}

		IEnumerator CoLoad(string path, System.Action<Result> callback, GameObject owner)
		{
			WWW www = new WWW(BaseConfig.AssetServer + path);
			yield return www;

			Result result = new Result();
			if (!string.IsNullOrEmpty(www.error))
			{
				// The engine's WWW reports an HTTP error as "404 Not Found" and the like.
				bool notFound = www.error.StartsWith("404");
				result.errorCode = notFound ? ErrorCode.NotFound : ErrorCode.NetworkError;
				result.errorType = notFound ? ErrorHandleType.Fatal : ErrorHandleType.Retryable;
			}
			else
			{
				AssetBundle bundle = AssetBundleDecoder.DecodeOverEncryptedMultipleAssetBundle(www.bytes);
				if (bundle == null)
				{
					result.errorCode = ErrorCode.DecodeError;
					result.errorType = ErrorHandleType.Fatal;
				}
				else
				{
					result.allAssets = bundle.LoadAll();
					result.mainAsset = bundle.mainAsset;
					bundle.Unload(false);
				}
			}

			if (owner != null)
			{
				callback(result);
			}
		}
	}
}
