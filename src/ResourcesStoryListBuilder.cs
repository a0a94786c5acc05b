/*
 * Loads story images from ResourceManager by file name. It returns null for an empty name or a
 * missing asset, and warns in the second case.
 */
using UnityEngine;

public class ResourcesStoryListBuilder : StoryListBuilder
{
	protected override Sprite GetStoryImage(string fileName)
	{
		Sprite icon = null;
		
		if (!string.IsNullOrEmpty(fileName))
		{
			icon = ResourceManager.LoadAsset<Sprite>(fileName, true);
			if (icon == null)
			{
				Debug.LogWarning("No story image with name " + fileName);
			}
		}

		return icon;
	}
}
