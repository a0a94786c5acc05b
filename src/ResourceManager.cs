/*
 * Gives the rest of the program one static entry point for bundle assets and downloaded files.
 * Downloads run on a single hidden AssetBundleLoaderRuntime that is created on first use. Loaded
 * bundles are recorded in two maps: one from bundle name to bundle, and one from asset file name
 * to bundle name. LoadAsset and LoadAssetAsync look in these maps first and fall back to
 * Resources. Every request that names bundles unloads all current bundles before downloading, so
 * only the latest set stays loaded. Plain files are written under a LocalFiles folder in
 * persistentDataPath.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.Networking;

public static class ResourceManager
{
  #region VARS

  const int BUNDLE_BUFFER = 5;

  static List<AssetBundle> _loadedBundles = new List<AssetBundle>();
  static int _desiredBuffer = 0;
  /// <summary>
  /// At least BUNDLE_BUFFER. It is larger only when the last bundle request named more bundles than
  /// that.
  /// </summary>
  static int bundleBufferSize
  {
    get
    {
      return Mathf.Max(BUNDLE_BUFFER, _desiredBuffer);
    }
  }

  static Dictionary<string, AssetBundle> _currentBundles = new Dictionary<string, AssetBundle>();
  /// <summary>
  /// Keys are lower-case asset file names without folder or extension, for example "hero".
  /// </summary>
  static Dictionary<string, string> _currentBundleAssets = new Dictionary<string, string>();

  static string localStoragePath
  {
    get
    {
      return Application.persistentDataPath + "/LocalFiles/";
    }
  }

  static string storageUri
  {
    get
    {
      // The environment variable overrides the content root. Without it, a fixed default root is
      // used.
      return System.Environment.GetEnvironmentVariable("CONTENT_STORAGE_URL") ?? "https://content-storage.example/public/";
    }
  }

  static AssetBundleLoaderRuntime _runtime = null;
  static AssetBundleLoaderRuntime runtime
  {
    get
    {
      // Unity's overloaded == also treats a destroyed component as null, so the loader object is
      // created again if it was destroyed.
      if (_runtime == null)
      {
        _runtime = new GameObject("_AssetBundleLoaderRuntime", typeof(AssetBundleLoaderRuntime)).GetComponent<AssetBundleLoaderRuntime>();
      }
      return _runtime;
    }
  }
  #endregion

  /// <summary>
  /// Loads asset from resources or from loaded bundle
  /// </summary>
  /// <param name="assetName">Asset name to search</param>
  /// <param name="searchInResources">Search asset in resources else only in asset bundles</param>
  /// <typeparam name="T">Asset class</typeparam>
  /// <returns>Loaded asset or null</returns>
  public static T LoadAsset<T>(string assetName, bool searchInResources = true) where T : UnityEngine.Object
  {
    T result = null;
    if (!string.IsNullOrEmpty(assetName))
    {
      // Names are lowercased because the cached keys come from GetAllAssetNames, which returns
      // lower-case paths.
      if (_currentBundleAssets.ContainsKey(assetName.ToLower()))
      {
        var bundleName = _currentBundleAssets[assetName.ToLower()];
        Debug.Log("Loading asset " + assetName + " (" + typeof(T) + ") from bundle " + bundleName + "...");
        // Both maps are filled in OnBundlesLoaded and cleared together in UnloadCurrentBundles, so
        // a mapped asset's bundle is present.
        result = _currentBundles[bundleName].LoadAsset<T>(assetName.ToLower());
      }
      else
      {
        if (searchInResources)
        {
          result = UnityEngine.Resources.Load<T>(assetName);
        }
        else
        {
          Debug.LogWarning("Assets " + assetName + " was not found in bundles!");
        }
      }
    }
    else
    {
      Debug.LogWarning("Asset name cannot be empty!");
    }
    return result;
  }

  /// <summary>
  /// Asynchronously loads asset from resources or from loaded bundle
  /// </summary>
  /// <param name="assetName">Asset name to search</param>
  /// <param name="onLoaded">Handler on asset loaded</param>
  /// <typeparam name="T">Asset class</typeparam>
  public static void LoadAssetAsync<T>(string assetName, Action<T> onLoaded) where T : UnityEngine.Object
  {
    // process async
    runtime.StartCoroutine(Process_LoadAssetAsync(assetName, onLoaded));
  }

  static IEnumerator Process_LoadAssetAsync<T>(string assetName, Action<T> onLoaded) where T : UnityEngine.Object
  {
    T asset = null;

    if (_currentBundleAssets.ContainsKey(assetName.ToLower()))
    {
      var bundleName = _currentBundleAssets[assetName.ToLower()];
      var bundle = _currentBundles[bundleName];
      var request = bundle.LoadAssetAsync<T>(assetName.ToLower());
      yield return request;
      asset = request.asset as T; 
    }
    else
    {
      // Unlike LoadAsset, this method always falls back to Resources when the name is not in a
      // loaded bundle.
      asset = UnityEngine.Resources.Load<T>(assetName);
    }

    if (onLoaded != null)
    {
      onLoaded(asset);
    }
  }

  /// <summary>
  /// Get the specified assets
  /// </summary>
  /// <param name="onError"></param>
  /// <param name="onProgress"></param>
  /// <param name="onFinished"></param>
  /// <param name="assetNames"></param>
  /// <returns></returns>
  public static void GetAssetsInBackground(Action<string> onError, Action<float> onProgress, Action onFinished, params string[] assetNames)
  {
    // An empty request finishes at once. The callbacks are invoked here without a null check.
    if (assetNames == null || assetNames.Length == 0)
    {
      onProgress(1f);
      onFinished();
      return;
    }

    var bundleNames = assetNames.Where((string name) => !name.Contains(".")).ToArray();
    if (bundleNames.Length > 0)
    {
      _desiredBuffer = bundleNames.Length;
      // Unloading passes true, so objects already taken from the old bundles are destroyed as
      // well. A request for files only leaves current bundles loaded.
      UnloadCurrentBundles();
    }

    // In background mode the bundles are downloaded into the cache but not opened, so
    // OnBundlesLoaded receives no bundles to record.
    runtime.DownloadInBackround(storageUri, onError, onProgress, (List<AssetBundle> loadedBundles) =>
      {
        OnBundlesLoaded(loadedBundles);
        if (onFinished != null)
        {
          onFinished();
        }
      }, assetNames);
  }

  /// <summary>
  /// Get the specified assets
  /// </summary>
  /// <param name="onError"></param>
  /// <param name="onProgress"></param>
  /// <param name="onFinished"></param>
  /// <param name="assetNames"></param>
  /// <returns></returns>
  public static void GetAssets(Action<string> onError, Action<float> onProgress, Action onFinished, params string[] assetNames)
  {
    if (assetNames == null || assetNames.Length == 0)
    {
      onProgress(1f);
      onFinished();
      return;
    }

    var bundleNames = assetNames.Where((string name) => !name.Contains(".")).ToArray();
    if (bundleNames.Length > 0)
    {
      _desiredBuffer = bundleNames.Length;
      UnloadCurrentBundles();
    }

    runtime.Download(storageUri, onError, onProgress, (List<AssetBundle> loadedBundles) =>
      {
        OnBundlesLoaded(loadedBundles);
        if (onFinished != null)
        {
          onFinished();
        }
      }, assetNames);
  }

  /// <summary>
  /// Get the specified asset bundles
  /// </summary>
  /// <param name="onFinished"></param>
  /// <param name="bundleNames"></param>
  /// <returns></returns>
  public static void GetBundles(Action<string> onError, Action<float> onProgress, Action onFinished, params string[] bundleNames)
  {
    if (bundleNames == null || bundleNames.Length == 0)
    {
      onProgress(1f);
      onFinished();
      return;
    }

    _desiredBuffer = bundleNames.Length;

    // Unlike the GetAssets methods, every name here counts as a bundle request, so current bundles
    // are always unloaded first.
    UnloadCurrentBundles();

    runtime.Download(storageUri, onError, onProgress, (List<AssetBundle> loadedBundles) =>
      {
        OnBundlesLoaded(loadedBundles);
        if (onFinished != null)
        {
          onFinished();
        }
      }, bundleNames);
  }

  static void OnBundlesLoaded(List<AssetBundle> loadedBundles)
  {
    // Associate bundles with the target story
    if (loadedBundles != null && loadedBundles.Count > 0)
    {
      // Iterate loaded bundles
      foreach (var bundle in loadedBundles)
      {
        // Associate bundle with the story
        if (!_currentBundles.ContainsKey(bundle.name)) // if NOT exists
        {
          // If a bundle with the same name is already recorded, the first one is kept.
          _currentBundles.Add(bundle.name, bundle); // ADD a new one
        }

        // Iterate assets in the bundle
        var bundleAssets = bundle.GetAllAssetNames();
        foreach (var assetName in bundleAssets)
        {
          // "assets/story/hero.prefab" splits into assets, story, hero and prefab. The second-last
          // part, "hero", becomes the key.
          var fNames = assetName.Split(new char[] { '/', '.' });
          var fileName = fNames[fNames.Length - 2];
          // Associate asset with bundle name
          if (!_currentBundleAssets.ContainsKey(fileName)) // if NOT exists
          {
            Debug.Log("Caching asset " + fileName + " from bundle " + bundle.name);
            _currentBundleAssets.Add(fileName, bundle.name); // ADD a new one
          }
        }
      }
    }
  }

  public static void UnloadCurrentBundles () {
    Debug.Log("Unloading current bundles");
    foreach(KeyValuePair<string, AssetBundle> item in _currentBundles){
      item.Value.Unload(unloadAllLoadedObjects: true);
    }
    Debug.Log(_currentBundles.Count + " bundle(s) unloaded");
    _currentBundles.Clear ();
    _currentBundleAssets.Clear ();
  }

  public static void SaveFile(string filename, byte[] data)
  {
    if (!Directory.Exists(localStoragePath))
    {
      // Creating the folder on demand lets the first save work on a fresh install. An existing
      // file with the same name is overwritten.
      Directory.CreateDirectory(localStoragePath);
    }
    string path = ResolveLocalPath(filename);
    File.WriteAllBytes(path, data);
  }

  static string ResolveLocalPath(string filename)
  {
    // GetFullPath resolves ".." parts, so a name such as "../x" lands outside the folder and
    // throws. The returned path is the unresolved localStoragePath + filename.
    string basePath = Path.GetFullPath(localStoragePath);
    string fullPath = Path.GetFullPath(Path.Combine(basePath, filename ?? string.Empty));
    if (!fullPath.StartsWith(basePath, StringComparison.Ordinal))
    {
      throw new ArgumentException("File name points outside the local storage folder: " + filename);
    }
    return localStoragePath + filename;
  }

  public static bool FileDownloaded(string filename)
  {
    if (!Directory.Exists(localStoragePath))
    {
      // A missing folder means nothing has been saved yet. The name is not checked on this path.
      return false;
    }
    string path = ResolveLocalPath(filename);
    return File.Exists(path);
  }

  public static string GetLocalFilePath(string filename)
  {
    string path = ResolveLocalPath(filename);
    return path;
  }
}
