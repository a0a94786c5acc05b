/*
 * Drives the lobby. On start it initialises analytics, requests all stories from the server and
 * syncs the speaking-exercise toggle. The list builder turns the decoded stories into list items,
 * filtered by the three title lists, and the trailing element is then moved after them. Choosing a
 * story stores it in GameManager for the level menu scene to read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    [SerializeField] private string _levelMenuSceneName;
    [SerializeField] private RectTransform _storyListContent;
    [SerializeField] private GameObject _storyListItemPrefab;
	
	
    /// <summary>
    /// Titles must match exactly. Titles in the first two lists get no item at all; titles in the
    /// third get an item that can't be clicked.
    /// </summary>
    readonly List<string> _alwaysIgnoredStories = new List<string> {"Technical"};
    readonly List<string> _releaseIgnoredStories = new List<string> {"Demo Story"};
    readonly List<string> _unavailableStories = new List<string> {"Manga"};

    private IStoryListBuilder _storyListBuilder = new ResourcesStoryListBuilder();
    private ContentParser _parser = new ContentParser();

    [Header("UI/Setings")]
    public GameObject enableSpeakingActive;
    public GameObject enableSpeakingInactive;
    public static string currentStoryId;
    public Transform lastElement;

    void Start()
    {
	    AnalyticsManager.Init();
	    
        // Stays hidden until the story items exist, so that it can be shown again as the last
        // child.
        lastElement.gameObject.SetActive(false);
        ServerManager.GetAllStories(OnStoriesLoaded);
	    UpdateEnableSpeaking();
	    AnalyticsManager.ReportEnterLobby();
    }

    void OnStoriesLoaded(bool success, string data)
    {
        if (!success)
        {
            Debug.LogError("Couldn't load stories: " + data);
            return;
        }
        
        // 根据json list里的数据加载story列表
        var packet = JSON.JsonDecode(data) as ArrayList;
        var storiesResult = _parser.ParseStories(packet);
        
        // 把读取的数据变成form列表
        _storyListBuilder.BuildList(_alwaysIgnoredStories, _releaseIgnoredStories, _unavailableStories, storiesResult, 
                                    _storyListContent, _storyListItemPrefab, OnStorySelected);

        if (lastElement != null) {
	        // New items were appended after it, so it is moved back to the end.
	        lastElement.SetAsLastSibling();
	        lastElement.gameObject.SetActive(true);
        }
    }

    void OnStorySelected(StoryData data)
    {
        Debug.Log($"Story selected (id { data.id })");

        GameManager.currentStory = data;
        SceneLoader.LoadScene(_levelMenuSceneName);
    }

    public void EnableSpeakingExercises(bool enable)
    {
        GameManager.enableSpeakingExercises = enable;
        UpdateEnableSpeaking();
    }

    private void UpdateEnableSpeaking()
    {
        enableSpeakingActive.SetActive(GameManager.enableSpeakingExercises);
        enableSpeakingInactive.SetActive(!GameManager.enableSpeakingExercises);
    }
}
