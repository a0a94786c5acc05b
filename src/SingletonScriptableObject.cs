/*
 * Gives each ScriptableObject type T one shared instance, loaded on first access from Resources
 * under the _assetPath folder by T's class name and cached in a static field that is separate for
 * each T. Access throws if the asset is missing.
 */
using UnityEngine;

public class SingletonScriptableObject<T> : ScriptableObject where T : SingletonScriptableObject<T>
{
    static T _instance;
    const string _assetPath = "LeakBase";

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                var name = typeof(T).Name;
                _instance = Resources.Load<T>(_assetPath + "/" + name);

                if (_instance == null)
                {
                    throw new System.Exception("Resource \"" + name + "\" not found! Make sure you did not rename it.");
                }
            }

            return _instance;
        }
    }
}
