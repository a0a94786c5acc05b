/*
 * Lays out level items along a path of waypoints, spaced evenly downward from the first waypoint.
 * Each item's x is read from the path at its height.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadMapController : MenuMapController
{
	[SerializeField] private RectTransform _listFolder;
	[SerializeField] private GameObject _levelListItemPrefab;
	[SerializeField] private List<RectTransform> _mapWaypoints;
	
	[SerializeField] private float maxStep = 200;
	
	public override void Fill(LevelData[] levels) {
		try {
			int count = levels.Length;
			// Starting just below the first waypoint keeps the first item strictly inside a
			// segment, which GetXOnPath needs.
			float start = _mapWaypoints[0].anchoredPosition.y - 0.1f;
			float height = Mathf.Abs(_mapWaypoints[0].anchoredPosition.y - _mapWaypoints[_mapWaypoints.Count - 1].anchoredPosition.y);
			// Example: waypoints 1000 units apart with 8 levels give a step of 125; with 2 levels
			// the step is capped at maxStep, 200.
			float step = Mathf.Min(maxStep, height / count);

			for (int i = 0; i < count; i++) {
				float y = start - step * i;
				float x = GetXOnPath(y);

				var listItem = Instantiate(_levelListItemPrefab, _listFolder);
				var listItemScript = listItem.GetComponent<LevelListItem>();
				listItemScript.Init(i + 1, levels[i], false, OnLevelSelected);
				(listItemScript.transform as RectTransform).anchoredPosition = new Vector2(x, y);
			}
		}
		catch (System.Exception e) {
			Debug.LogException(e);
		}
	}

	private float GetXOnPath(float y) {
		float x = 0;
		
		for (int i = 0; i < _mapWaypoints.Count - 1; i++) {
			// Finds the segment whose ends lie strictly above and below y, with waypoints ordered
			// top to bottom; if none matches, x stays 0.
			if (_mapWaypoints[i].anchoredPosition.y > y) {
				if (_mapWaypoints[i + 1].anchoredPosition.y < y) {
					float ratio = Mathf.Abs((y - _mapWaypoints[i].anchoredPosition.y) / (_mapWaypoints[i].anchoredPosition.y - _mapWaypoints[i + 1].anchoredPosition.y));
					x = Mathf.Lerp(_mapWaypoints[i].anchoredPosition.x, _mapWaypoints[i + 1].anchoredPosition.x, ratio);
					break;
				}
			}
		}

		return x;
	}
}
