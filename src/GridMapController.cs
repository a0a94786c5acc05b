/*
 * Builds one grid item per level and sends its clicks to the base class's selection event.
 */
using UnityEngine;

public class GridMapController : MenuMapController
{
	[SerializeField] private RectTransform _listFolder;
	[SerializeField] private GameObject _levelListItemPrefab;
	
	public override void Fill(LevelData[] levels) {
		foreach (var item in levels) {
			var listItem = Instantiate(_levelListItemPrefab, _listFolder);
			var listItemScript = listItem.GetComponent<LevelListItem>();
			listItemScript.Init(0, item, false, OnLevelSelected);
			
			try {
				// The level name holds title, subtitle and icon resource name, separated by
				// semicolons. A name with fewer than three parts throws, and the item keeps the
				// texts and icon it already had.
				var names = item.name.Split(';');
				listItemScript.title.text = names[0];
				listItemScript.subtitle.text = names[1];
				
				var imgName = names[2];
				var img = ResourceManager.LoadAsset<Sprite>(imgName, true);
				listItemScript.icon.sprite = img;
			}
			catch {
			}
		}
	}
}
