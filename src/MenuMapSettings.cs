/*
 * Singleton asset that maps story IDs to map prefabs. The lookup returns the first exact match, or
 * null when nothing matches or the ID is empty; an empty ID also logs an error.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuMapSettings : SingletonScriptableObject<MenuMapSettings> {
	[SerializeField] private List<MapSettings> _mapSettings = new List<MapSettings>();

	[System.Serializable]
	public class MapSettings {
		public string storyId;
		public GameObject map;
	}

	public GameObject GetMapByStoryID(string storyId) {
		if (string.IsNullOrEmpty(storyId)) {
			Debug.LogError("Story ID cannot be empty!");
		}
		else {
			foreach (var item in _mapSettings) {
				if (item.storyId == storyId) {
					return item.map;
				}
			}
		}

		return null;
	}
}
