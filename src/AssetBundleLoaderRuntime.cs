/*
 * Downloads files and asset bundles from a storage root for the current platform and hands the
 * loaded bundles back through callbacks. Names containing a dot are plain files, fetched first and
 * stored through ResourceManager. Other names are bundles, fetched after the platform manifest,
 * with each bundle's manifest hash. One coroutine is tracked in _downloadCoroutine and cleared on
 * every finish or error path. While _inBackground is set, bundles are downloaded but not opened.
 * The manifest bundle is kept in a static field, so it is fetched once and reused by every
 * instance and later call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// Downloads asset bundles and files at runtime
/// </summary>
public class AssetBundleLoaderRuntime : MonoBehaviour
{
  /// <summary>
  /// Maps the running platform to the folder name used in bundle URIs, for example Android becomes
  /// "Bundles/Android/".
  /// </summary>
  static readonly Dictionary<RuntimePlatform, string> _runtimePlatforms = new Dictionary<RuntimePlatform, string>() {
    { RuntimePlatform.Android, "Android" },
    { RuntimePlatform.IPhonePlayer, "iOS" },
  };

  /// <summary>
  /// Handle of the running DownloadAssets coroutine, kept so that a later Download can stop a
  /// background run.
  /// </summary>
  Coroutine _downloadCoroutine = null;
  /// <summary>
  /// Set by DownloadInBackround once Download has returned. Because StartCoroutine runs the new
  /// coroutine up to its first yield before returning, the flag is already set when later bundle
  /// steps check it.
  /// </summary>
  bool _inBackground = false;


  /// <summary>
  /// Download asset in background
  /// </summary>
  /// <param name="storageUri"></param>
  /// <param name="onError"></param>
  /// <param name="onProgress"></param>
  /// <param name="onFinished"></param>
  /// <param name="assetNames"></param>
  public void DownloadInBackround(string storageUri, Action<string> onError, Action<float> onProgress, Action<List<AssetBundle>> onFinished, params string[] assetNames)
  {
    // Download clears _inBackground, so the flag must be set after this call and not before it.
    this.Download(storageUri, onError, onProgress, onFinished, assetNames);
    this._inBackground = true;

  }

  /// <summary>
  /// Download assets
  /// </summary>
  /// <param name="storageUri"></param>
  /// <param name="onError"></param>
  /// <param name="onProgress"></param>
  /// <param name="onFinished"></param>
  /// <param name="assetNames"></param>
  public void Download(string storageUri, Action<string> onError, Action<float> onProgress, Action<List<AssetBundle>> onFinished, params string[] assetNames)
  {
    // Only a background run is stopped. A foreground run that is still going keeps running
    // alongside the new one and shares this handle.
    if (this._inBackground && this._downloadCoroutine != null)
    {
      this.StopCoroutine(this._downloadCoroutine);
      this._downloadCoroutine = null;
    }
    // This download loads its bundles; DownloadInBackround sets the flag again after this call.
    this._inBackground = false;

    // For storage root "S/" on iOS, bundles come from "S/Bundles/iOS/" and the manifest from
    // "S/Bundles/iOS/iOS".
    var uri = storageUri + "Bundles/" + GetPlatformName() + "/";
    var manifestUri = uri + GetPlatformName();
    _downloadCoroutine = StartCoroutine(DownloadAssets(manifestUri, uri, storageUri, onError, onProgress, onFinished, assetNames));
  }

  static string GetPlatformName()
  {
    // Any platform not in the table, such as a desktop or editor player, throws here before a
    // coroutine is started.
    if (!_runtimePlatforms.ContainsKey(Application.platform))
    {
      throw new Exception("Unsupported bundle platform: " + Application.platform);
    }

    return _runtimePlatforms[Application.platform];
  }

  /// <summary>
  /// Download asset bundlse with given names
  /// </summary>
  /// <param name="assetNames"></param>
  /// <returns></returns>
  IEnumerator DownloadAssets(string manifestUri, string bundleStorageUri, string fileStorageUri, Action<string> onError, Action<float> onProgress, Action<List<AssetBundle>> onFinished, params string[] assetNames)
  {
    // "story1" is a bundle and "intro.mp3" is a file. Input order is kept within each group.
    var bundleNames = assetNames.Where((string name) => !name.Contains(".")).ToArray();
    var fileNames = assetNames.Where((string name) => name.Contains(".")).ToArray();
    // Each file and bundle is one step, plus one for the manifest when bundles are requested. With
    // two files and one bundle the total is 4, and 50% of the manifest reports (2 + 0.5) / 4 =
    // 0.625.
    var totalRequests = assetNames.Length;
    if (bundleNames.Length > 0)
    {
      // Include manifest file in total bundle(s) to load
      ++totalRequests;
    }
    var currentRequest = 0;

    // Download files first, no need for extra step
    if (fileNames.Length > 0)
    {
      Debug.Log("Loading file(s) from " + fileStorageUri);
      foreach (var fName in fileNames)
      {
        bool isError = false;
        // The coroutine is awaited, so files are fetched one after another and currentRequest
        // stays fixed while a file's progress is reported.
        yield return StartCoroutine(DownloadAssetFile(fileStorageUri, fName, (progress) => {
          if (onProgress != null)
          {
            onProgress((currentRequest + progress) / totalRequests);
          }
        }, null, (error) => {
          isError = true;
          if (onError != null)
          {
            onError(error);
          }
        }));
        // The first failing file ends the whole run. Later files and all bundles are skipped, and
        // onFinished is not called.
        if (isError)
        {
          // oops, one file get failed
          _downloadCoroutine = null;
          _inBackground = false;
          yield break;
        }

        // Phew, this file is safe, count it in
        ++currentRequest;
      }
    }

    // Download bundles
    if (bundleNames.Length > 0)
    {
      Debug.Log("Loading bundle(s) from " + bundleStorageUri);

      // The manifest is fetched only when none is cached from an earlier run.
      if (_manifestBundle == null)
      {
        // Load manifest
        UnityWebRequest manifestRequest = UnityWebRequestAssetBundle.GetAssetBundle(manifestUri);
        manifestRequest.SendWebRequest();
        // The loop also exits on an HTTP or network error, so a failed manifest request does not
        // wait for isDone.
        while (!manifestRequest.isDone && !manifestRequest.isHttpError && !manifestRequest.isNetworkError)
        {
          if (onProgress != null)
          {
            onProgress((currentRequest + manifestRequest.downloadProgress) / totalRequests);
          }
          yield return null;
        }
        // On a manifest error, onError is called and no bundle step runs. onFinished is not
        // called, because _manifestBundle stays null.
        if (!string.IsNullOrEmpty(manifestRequest.error))
        {
          _downloadCoroutine = null;
          _inBackground = false;
          if (onError != null)
          {
            onError(manifestRequest.error);
          }
        }
        else
        {
          // All good, count it in
          ++currentRequest;

          _manifestBundle = DownloadHandlerAssetBundle.GetContent(manifestRequest);
        }
      }
      else
      {
        if (onProgress != null)
        {
          // This reports the manifest step as done, after any file steps already counted in
          // currentRequest.
          onProgress((currentRequest + 1f) / (float)totalRequests);
        }
        ++currentRequest;
      }

      if (_manifestBundle != null)
      {
        // "AssetBundleManifest" is the asset name Unity gives the manifest inside the platform's
        // manifest bundle.
        AssetBundleManifest manifest = _manifestBundle.LoadAsset("AssetBundleManifest") as AssetBundleManifest;

        List<AssetBundle> loadedBundles = new List<AssetBundle>();

        bool isError = false;
        foreach (var bName in bundleNames)
        {
          yield return StartCoroutine(DownloadAssetBundle(manifest, bundleStorageUri, bName, (progress) => {
            if (onProgress != null)
            {
              onProgress((currentRequest + progress) / totalRequests);
            }
          }, (bundle) => {
            loadedBundles.Add(bundle);
          }, (error) => {
            isError = true;
            if (onError != null)
            {
              onError(error);
            }
          }));
          // A failing bundle stops the loop. Bundles already in loadedBundles are not passed to
          // onFinished.
          if (isError)
          {
            // Oops, one bundle went wrong
            _downloadCoroutine = null;
            _inBackground = false;
            yield break;
          }

          // All fine, count it in
          ++currentRequest;
        }

        // In background mode loadedBundles stays empty, because DownloadAssetBundle does not open
        // the bundles.
        if (onFinished != null)
        {
          _downloadCoroutine = null;
          _inBackground = false;
          onFinished(loadedBundles);
        }
      }
    }
    else
    {
      // No asset bundle requested, only files
      if (onFinished != null)
      {
        _downloadCoroutine = null;
        _inBackground = false;
        // A request with files only finishes with null, not with an empty list.
        onFinished(null);
      }
    }
  }

  static AssetBundle _manifestBundle = null;

  IEnumerator DownloadAssetBundle(AssetBundleManifest manifest, string storageUri, string bundleName, Action<float> onProgress, Action<AssetBundle> onSuccess, Action<string> onError)
  {
    // Passing the manifest hash with CRC 0 lets Unity's bundle cache skip the download when a
    // bundle with this hash is already cached.
    var hash = manifest.GetAssetBundleHash(bundleName);
    var request = UnityWebRequestAssetBundle.GetAssetBundle(storageUri + bundleName, hash, 0);
    request.SendWebRequest();
    while (!request.isDone)
    {
      if (onProgress != null)
      {
        onProgress(request.downloadProgress);
      }
      yield return null;
    }
    if (!string.IsNullOrEmpty(request.error))
    {
      if (onError != null)
      {
        onError(request.error);
      }
    }
    else
    {
			// In background mode the bundle is only downloaded into the cache. It is not opened,
			// and onSuccess is not called.
			if (!_inBackground)
			{
				var bundle = DownloadHandlerAssetBundle.GetContent(request);

				if (bundle != null)
				{
					if (onSuccess != null)
					{
						onSuccess(bundle);
					}
				}
				else
				{
					if (onError != null)
					{
						onError("Cannot load bundle");
					}
				}
			}
    }
  }

  IEnumerator DownloadAssetFile(string storageUri, string fileName, Action<float> onProgress, Action onSuccess, Action<string> onError)
  {
    // A file that is already in local storage reports full progress and is not fetched again.
    // Callers see this as success.
    if (ResourceManager.FileDownloaded(fileName))
    {
      if (onProgress != null)
      {
        onProgress(1f);
      }
      yield break;
    }

    var url = storageUri + fileName;
    Debug.Log(url);
    UnityWebRequest request = new UnityWebRequest(url);
    request.downloadHandler = new DownloadHandlerBuffer();
    request.SendWebRequest();
    // The loop also exits on a network or HTTP error, so the error check below runs without
    // waiting for isDone.
    while (!request.isDone && !request.isNetworkError && !request.isHttpError)
    {
      if (onProgress != null)
      {
        onProgress(request.downloadProgress); // Result range is from 0 to 1
      }
      yield return null;
    }
    if (!string.IsNullOrEmpty(request.error))
    {
      if (onError != null)
      {
        onError(request.error);
      }
    }
    else
    {
      Debug.Log("File downloaded and saved " + fileName);
      // Success is only the local write. The onSuccess parameter is never invoked in this method.
      ResourceManager.SaveFile(fileName, request.downloadHandler.data);
    }
  }
}
