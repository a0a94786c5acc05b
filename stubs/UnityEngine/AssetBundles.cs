// Stand-in for the Unity engine: AssetBundle, AssetBundleManifest, AssetBundleRequest and Hash128. Headless; nothing is drawn.
//
// A bundle here is a text file listing its asset paths, one a line (say "Assets/Sounds/suitcase.mp3");
// its assets are blank placeholders of the asked type named after the file. The platform's manifest
// bundle is the one named after its folder, as Unity names it (".../Bundles/Android/Android"): its lines
// are the bundle names, and its one asset is "AssetBundleManifest". The manifest's hash of a bundle is
// the MD5 of that bundle's bytes, fetched (a blocking GET) from the folder the manifest came from when
// asked; a name the manifest does not list, or a bundle that cannot be fetched, gives the zero hash.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		const string manifestAsset = "AssetBundleManifest";

		readonly string _folderUrl;
		readonly string[] _lines;
		readonly bool _isManifest;
		readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

		internal AssetBundle(string url, byte[] data)
		{
			var path = url.Split('?')[0];
			_folderUrl = path.Substring(0, path.LastIndexOf('/') + 1);
			name = path.Substring(_folderUrl.Length);
			_isManifest = _folderUrl.TrimEnd('/').EndsWith("/" + name, StringComparison.Ordinal);
			_lines = Encoding.UTF8.GetString(data).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
		}

		public Object LoadAsset(string name) { return Load(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return (T)Load(name, typeof(T)); }

		/// <summary>Done at once; a coroutine that yields it goes on the next frame.</summary>
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest(LoadAsset<T>(name)); }

		/// <summary>The asset paths in lower case, as Unity reports them.</summary>
		public string[] GetAllAssetNames()
		{
			return _isManifest ? new[] { manifestAsset.ToLowerInvariant() } : _lines.Select(l => l.ToLowerInvariant()).ToArray();
		}

		/// <summary>With true, the assets loaded from it are destroyed too; the bundle is gone either way.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (var asset in _loaded.Values) EngineHost.DestroyNow(asset);
			_loaded.Clear();
			EngineHost.DestroyNow(this);
		}

		/// <summary>Found by its full path or by its file name without extension, in any case; the same object each time.</summary>
		Object Load(string assetName, Type type)
		{
			string path;
			if (_isManifest)
				path = string.Equals(assetName, manifestAsset, StringComparison.OrdinalIgnoreCase) && type.IsAssignableFrom(typeof(AssetBundleManifest)) ? manifestAsset : null;
			else
				path = _lines.FirstOrDefault(l => string.Equals(l, assetName, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(Path.GetFileNameWithoutExtension(l), assetName, StringComparison.OrdinalIgnoreCase));
			if (path == null) return null;
			var key = path + "|" + type.FullName;
			if (!_loaded.TryGetValue(key, out var asset) || asset == null)
			{
				asset = _isManifest ? new AssetBundleManifest(_folderUrl, _lines) : EngineHost.Placeholder(type, Path.GetFileNameWithoutExtension(path));
				_loaded[key] = asset;
			}
			return asset;
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; }

		internal AssetBundleRequest(Object asset)
		{
			this.asset = asset;
			Complete();
		}
	}

	public class AssetBundleManifest : Object
	{
		readonly string _folderUrl;
		readonly string[] _bundles;

		internal AssetBundleManifest(string folderUrl, string[] bundles)
		{
			name = "AssetBundleManifest";
			_folderUrl = folderUrl;
			_bundles = bundles;
		}

		public Hash128 GetAssetBundleHash(string assetBundleName)
		{
			if (!_bundles.Contains(assetBundleName, StringComparer.OrdinalIgnoreCase)) return default(Hash128);
			try
			{
				var bytes = HttpResult.client.GetByteArrayAsync(_folderUrl + assetBundleName).GetAwaiter().GetResult();
				return new Hash128(MD5.HashData(bytes));
			}
			catch (Exception)
			{
				return default(Hash128);
			}
		}
	}

	public struct Hash128
	{
		readonly ulong _u64_0, _u64_1;

		internal Hash128(byte[] bytes)
		{
			_u64_0 = BitConverter.ToUInt64(bytes, 0);
			_u64_1 = BitConverter.ToUInt64(bytes, 8);
		}

		public override string ToString()
		{
			return Convert.ToHexString(BitConverter.GetBytes(_u64_0).Concat(BitConverter.GetBytes(_u64_1)).ToArray()).ToLowerInvariant();
		}
	}
}
