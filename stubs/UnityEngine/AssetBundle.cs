// Stand-in for Unity's engine (not rebuilt): AssetBundle read from a zip, Resources read from a folder, and the file-to-asset mapping.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class AssetFactory
	{
		public static Object Create(string fileName, byte[] bytes)
		{
			string name = Path.GetFileNameWithoutExtension(fileName);
			Object asset;
			switch (Path.GetExtension(fileName).ToLowerInvariant())
			{
				// Image and sound files become empty objects here and their bytes are ignored,
				// while Unity decodes them.
				case ".png": case ".jpg": asset = new Texture2D(); break;
				case ".ogg": case ".wav": asset = new AudioClip(); break;
				case ".scenario": asset = new Utage.AdvScenarioDataExported(name, Text(bytes)); break;
				case ".setting": asset = new Utage.AdvSettingDataManager(name, Text(bytes)); break;
				default: asset = new TextAsset(bytes); break;
			}
			asset.name = name;
			return asset;
		}

		internal static string Text(byte[] bytes) { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); }
	}

	public class AssetBundle : Object
	{
		List<Object> assets = new List<Object>();

		public Object mainAsset { get { return assets.FirstOrDefault(); } }

		// A zip, one entry an asset; the main asset is the first.
		public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
		{
			try
			{
				using (var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
				{
					var bundle = new AssetBundle();
					foreach (var entry in zip.Entries.Where(e => e.Name != ""))
					{
						var ms = new MemoryStream();
						using (var s = entry.Open()) s.CopyTo(ms);
						bundle.assets.Add(AssetFactory.Create(entry.Name, ms.ToArray()));
					}
					return bundle;
				}
			}
			catch (InvalidDataException) { return null; }
		}

		public Object Load(string name) { return assets.FirstOrDefault(a => a.name == name); }
		public Object[] LoadAll() { return assets.ToArray(); }
		public void Unload(bool unloadAllLoadedObjects) { assets.Clear(); }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// path without extension, under Host.ResourcesFolder; any extension matches.
		public static T Load<T>(string path) where T : Object
		{
			if (loaded.TryGetValue(path, out var asset)) return asset as T;
			string full = Path.Combine(Host.ResourcesFolder, path);
			string dir = Path.GetDirectoryName(full);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault() : null;
			if (file == null) return null;
			return (loaded[path] = AssetFactory.Create(file, File.ReadAllBytes(file))) as T;
		}

		// Scene objects of type T, inactive ones included.
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			// Prefabs and loaded assets are left out here, while Unity's FindObjectsOfTypeAll also
			// returns them.
			return Host.Objects.SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}
}
