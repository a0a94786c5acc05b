/*
 * Holds the plugin's app id and keys as a ScriptableObject asset. Instance loads it on first use
 * from a Resources folder under the type's name, caches it, and throws if no such asset exists.
 */
using System;
using UnityEngine;

// Create via Editor menu
[CreateAssetMenu(fileName = "BaiduSettings", menuName = "Baidu/Baidu Settings", 
	order = 1)]
public class BaiduSettings : ScriptableObject
{
	private static BaiduSettings _instance = null;
	public static BaiduSettings Instance { 
		get 
		{ 
			if( _instance == null )
			{
				string name = typeof(BaiduSettings).Name;
				_instance = Resources.Load<BaiduSettings>(name);
				if( _instance == null )
				{
					throw new Exception(
						"Resource \"" + name + "\" not found!" +
						" Make sure you did not rename it."
					);
				}
			}
			
			return _instance; 
		}
	}

	public int appId;
	public string apiKey;
	public string secretKey;
}
