/*
 * Builds the story list. Each story not in the two ignore lists gets an instantiated item with its
 * image from the subclass, and the item is clickable only if its title is not in the unavailable
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 决定显示什么story
/// </summary>
public abstract class StoryListBuilder : IStoryListBuilder
{
	protected abstract Sprite GetStoryImage(string fileName);

	/// <summary>
	/// 将所有story item填好
	/// </summary>
	public void BuildList(List<string> alwaysIgnoredStories, List<string> releaseIgnoredStories, List<string> unavailableStories, 
	                      StoryData[] data, RectTransform parent, GameObject prefab, Action<StoryData> callback)
	{
		if (data == null)
		{
			// A null array is raised as an exception rather than treated as an empty list.
			throw new Exception("Story data list is null");
		}

		for (int i = 0; i < data.Length; i++)
		{
			if (alwaysIgnoredStories.Contains(data[i].title))
			{
				continue;
			}

			if (releaseIgnoredStories.Contains(data[i].title))
			{
				continue;
			}
			
			// 实例化一个prefab
			var container = GameObject.Instantiate(prefab, parent);
			// 找到外层的form
			var item = container.GetComponent<StoryListItem>();
			// The image may be null; the item then shows a black thumbnail.
			var img = GetStoryImage(data[i].thumbnail);
			// 将item填上 story, 如果没有到过就填上unavailable
			item.Init(data[i].id, img, data[i].title, data[i].description, callback, data[i], 
			          !unavailableStories.Contains(data[i].title));
		}
	}
}
