/*
 * Turns downloaded bytes into a loaded AssetBundle. It either decrypts them directly or unwraps
 * bundles nested as TextAssets inside other bundles, with a decryption step in between.
 */
using System.Security.Cryptography;
using UnityEngine;

namespace App.Data
{
	public static class AssetBundleDecoder
	{
		public static AssetBundle DecodeEncryptedAssetBundle(byte[] bundleData)
		{
			var bytes = Decryptor.Instance.Decrypt(bundleData);

			if (bytes == null)
				return null;

			return AssetBundle.CreateFromMemoryImmediate(bytes);
		}

		//---暗号化されたAssetBundleの暗号化されたAssetBundleの場合↓---//
		public static AssetBundle DecodeOverEncryptedMultipleAssetBundle(byte[] bundleData)
		{
			// The outer layer is a plain bundle whose main asset is a TextAsset holding the
			// encrypted data. That bundle is unloaded once its bytes have been read.
			var bundle = AssetBundle.CreateFromMemoryImmediate(bundleData);
			if (bundle == null)
				return null;

			var encryptedbytes = (bundle.mainAsset as TextAsset).bytes;
			var loadBundle = DecodeEncryptedMultipleAssetBundle(encryptedbytes);
			bundle.Unload(true);
			return loadBundle;
		}

		public static AssetBundle DecodeEncryptedMultipleAssetBundle(byte[] encryptedbytes)
		{
			var bytes = Decryptor.Instance.Decrypt(encryptedbytes);
			var bundle = AssetBundle.CreateFromMemoryImmediate(bytes);
			if (bundle == null)
				return null;

			// The decrypted data is another bundle that wraps the final bundle's bytes as its main
			// TextAsset.
			var loadbytes = (bundle.mainAsset as TextAsset).bytes;
			bundle.Unload(true);

			return AssetBundle.CreateFromMemoryImmediate(loadbytes);
		}
	}
}
