/*
 * Builds a story list under a parent from a prefab and story data, taking ignored, release-ignored
 * and unavailable story lists and a StoryData callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IStoryListBuilder
{
    void BuildList(List<string> ignoredStories, List<string> releaseIgnoredStories, List<string> unavailableStories, StoryData[] data, RectTransform parent, GameObject prefab, Action<StoryData> callback);
}
