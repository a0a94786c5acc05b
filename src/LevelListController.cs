/*
 * Asks the server for the current story's levels and animates the loader while it waits. It then
 * instantiates the story's map prefab into the scroll view and fills it with the parsed levels.
 * Selecting a level stores it in GameManager, reports it to analytics and loads the scene for its
 * type. With no current story it goes straight back to the menu scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelListController : MonoBehaviour
{
    public string menuSceneName;

    [SerializeField] private string _storyLevelScene;
    [SerializeField] private string _triviaLevelScene;
    [SerializeField] private ScrollRect _mapScroll;
    [SerializeField] private RectTransform _mapFolder;

    public GameObject loader;
    public Image loaderFill;
    public GameObject restartButton;

    private bool _loading = false;
    private float _loadingStartTime;

    private ContentParser _parser = new ContentParser();

    // Start is called before the first frame update
    void Start()
    {
        restartButton.SetActive(false);
        
        // With no story chosen, the restart button is shown and the menu scene is loaded instead
        // of requesting levels.
        if (GameManager.currentStory == null)
        {
            restartButton.SetActive(true);
            GoToMenu();
            return;
        }

        loader.SetActive(true);
        _loading = true;
        _loadingStartTime = Time.time;

        ServerManager.GetLevelsByStoryId(
            GameManager.currentStory.id,
            OnLevelsLoaded
        );
    }

    private void Update() {
        if (_loading) {
            // The fill cycles from 0 to 1 every three seconds; for example, 4.5 s after the start
            // gives 0.5.
            loaderFill.fillAmount = Mathf.Repeat((Time.time - _loadingStartTime) / 3f, 1);
        }
    }

    void OnLevelsLoaded(bool success, string data)
    {
        // The loader is hidden whether or not the request succeeded.
        _loading = false;
        loader.SetActive(false);

        if (!success)
        {
            Debug.LogError(data);
            return;
        }

        try
        {
            var packet = JSON.JsonDecode(data) as ArrayList;
            var levelsResult = _parser.ParseLevels(packet);

            // A story with no entry in MenuMapSettings yields null here, and the failure from
            // Instantiate is caught below.
            var mapPrefab = SingletonScriptableObject<MenuMapSettings>.Instance.GetMapByStoryID(GameManager.currentStory.id);
            var map = Instantiate(mapPrefab, _mapFolder);
            _mapScroll.content = map.transform as RectTransform;

            var mapController = map.GetComponent<MenuMapController>();
            mapController.Fill(levelsResult);
            // Subscribing after Fill still catches every click, since clicks only arrive later
            // from user input.
            mapController.onLevelSelected += OnLevelSelected;
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    void OnLevelSelected(LevelData data)
    {
        // Restarts the loader animation from zero fill while the scene loads.
        _loading = true;
        _loadingStartTime = Time.time;
        Debug.Log($"Level selected (id {data.id}, type {data.type})");
        GameManager.currentLevel = data;
        loader.SetActive(true);
        AnalyticsManager.ReportLevelStarted(GameManager.currentLevel.id, GameManager.currentLevel.name, GameManager.currentStory.id, GameManager.currentStory.title);

        switch (data.type)
        {
            case AppContent.LevelType.Story_Level:
                SceneLoader.LoadScene(_storyLevelScene);
                break;

            case AppContent.LevelType.Trivia_Level:
                SceneLoader.LoadScene(_triviaLevelScene);
                break;

            // Other level types load no scene, so the loader is hidden again.
            default:
                Debug.LogError($"Unsupported level type: {data.type}");
                _loading = false;
                loader.SetActive(false);
                break;
        }
    }

    public void GoToMenu()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(menuSceneName);
    }
}
