/*
 * Base for level maps: subclasses fill the map from level data and raise onLevelSelected, which
 * may have no subscribers.
 */
using System;
using UnityEngine;

public abstract class MenuMapController : MonoBehaviour {
	public Action<LevelData> onLevelSelected;
	public abstract void Fill(LevelData[] levels);

	protected void OnLevelSelected(LevelData data) {
		if (onLevelSelected != null) {
			onLevelSelected(data);
		}
	}
}
