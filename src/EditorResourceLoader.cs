using UnityEngine;

using System;

/// <summary>
/// This loader loads the asset from the local folder, for debug purpose
/// </summary>
public class EditorResourceLoader : IResourceLoader
{
  public void Load<T>(string filename, Action<T> onLoaded) where T: UnityEngine.Object
  {
    var resource = Resources.Load<T>(filename);
    if (resource == null)
    {
      Debug.LogError("No file with name " + filename);
    }
    // The callback is still called with null when the resource is missing, so callers must handle
    // null.
    if (onLoaded != null)
    {
      onLoaded(resource);
    }
  }
}
