/*
 * Loads a Unity asset of type T by file name and hands the asset to a callback.
 */
using UnityEngine;
using System;

public interface IResourceLoader
{
    void Load<T>(string filename, Action<T> onLoaded) where T : UnityEngine.Object;
}
