/*
 * Drives a level. It loads the level's asset bundles behind a loading screen, swaps in a
 * screen-group hierarchy from them, then walks the level's parts, handing each to the active
 * ScreenGroup. Continue advances along nextGroupId and nextLevelPartId, where "fail" and "end" are
 * special values, or else along list order. Fail and level end set _levelStatus and show a delayed
 * restart button, and LoadNextScene reports that status before loading the menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.SceneManagement;
using System;

public class LevelController : UIElement {

	[Header("Loading")]
	public GameObject loadingScreen;
	public Image loadingProgressbar;

	[Header("General")]
	public string levelMenuSceneName;
	public Tween achievement;
	public float achievementDelay = 1f;

	public DialogContainer dc;

	public GameObject restartBtn;
	public float restartDelay = 5f;

	PlayAudio _audio;

	public GameObject groupFolder;
	ScreenGroup[] _groups;
	ScreenGroup _currentGroup;

	private List<LevelPartData> _levelParts = new List<LevelPartData>();
	bool replay;

	ContentParser _contentParser = new ContentParser();

	public GameLayoutSettingsOverride layoutSettings;

	private LevelPartData _currentLevelPart;

	/// <summary>
	/// Values used here are "leave", "finish" and "fail".
	/// </summary>
	private string _levelStatus = "leave";// default is leave

	[Header ("UI")]
	public DialogContainer dialogContainer;
	public CustomVerticalLayoutGroup panel;

	[Header ("DEMO SETTINGS")]
	public int achievementAfterParts = 10;
	public int _partsProcessed = 0;
	private Dictionary<string, Sprite> _cachedAvatars = new Dictionary<string, Sprite>();

	private LevelPartData currentLevelPart { get { return _currentLevelPart; } set { _currentLevelPart = value; } }

	protected override void Start () {
		_audio = GetComponent<PlayAudio>();

		//checks if game levels assigned correctly
		if(GameManager.currentLevel == null || GameManager.currentLevel.levelParts == null || GameManager.currentLevel.levelParts.Length == 0){
			restartBtn.SetActive(true);
			loadingScreen.SetActive(false);
			return;
		}

		Init();
	}

	void Init(){
		//prepare levelpath queue
		_levelParts = new List<LevelPartData>(GameManager.currentLevel.levelParts); //make list copy
		SwitchLevelPartTo(_levelParts[0]);

		//load resource bundles
		if(GameManager.currentLevel.bundles != null)
			ActivateLoader(true);
		else
			Debug.Log("No assigned bundles");

		// Error, progress and completion callbacks; on error the loader is hidden and no group is
		// started.
		ResourceManager.GetAssets(
			delegate(string err){ Debug.LogError(err); ActivateLoader(false); },
			delegate(float p){ SetLoadingProgress(p); },
			delegate(){
				GameObject folder = ResourceManager.LoadAsset<GameObject>("Groups", false);
				// A "Groups" prefab from the bundles replaces the scene's own group folder and is
				// placed first among the siblings.
				if(folder != null){
					Destroy(groupFolder);
					GameObject folderInstance = Instantiate<GameObject>(folder, transform);
					folderInstance.transform.SetAsFirstSibling();
					groupFolder = folderInstance;
				}

				// Includes inactive groups, since Activate toggles groups on and off.
				_groups = groupFolder.GetComponentsInChildren<ScreenGroup>(true);
				groupFolder.SetActive(true);

				StartCoroutine(WaitForVideoPlayersPrepared());
			},
			GameManager.currentLevel.bundles
		);

	}

	IEnumerator WaitForVideoPlayersPrepared()
	{
		var videoManager = GetComponentInChildren<VideoManager>();
		if(videoManager != null){
			// Groups are only initialised after the video manager reports prepared and one more
			// frame has ended; without a video manager this wait is skipped.
			while(!videoManager.isPrepared){
				yield return null;
			}
			yield return new WaitForEndOfFrame();
		}
		else {
			Debug.LogWarning("videoManager not found!");
		}

		foreach(ScreenGroup group in _groups)
			group.Init(this);
		ActivateGroupByIndex(0);

		// Passive groups take no level part here; they move on via their own nextGroupId in
		// Continue.
		if (!_currentGroup.isPassive)
		{
			ProccessCurrentLevelPart();
		}

		ActivateLoader(false);
	}

	void ActivateLoader(bool activate){
		if(loadingScreen == null)
			return;
		loadingScreen.SetActive(activate);
	}

	void SetLoadingProgress(float progress){
		if(loadingProgressbar == null)
			return;
		loadingProgressbar.fillAmount = progress;
	}

	void ActivateGroupByIndex(int index){
		// Out-of-range indices leave the current group and its activation unchanged.
		if(index < 0 || index >= _groups.Length)
			return;
		for(int j = 0; j < _groups.Length; j++){
			if(j == index)
				_currentGroup = _groups[j];
			_groups[j].Activate(j == index);
		}
	}

	public void ActivateGroupById(string id){
		if(string.IsNullOrEmpty(id))
			return;
		// An unknown id is ignored, so the previous group stays current; with duplicate ids, the
		// last match becomes current.
		if(!_groups.Any(item => item.id == id))
			return;
		for(int j = 0; j < _groups.Length; j++){
			if(_groups[j].id == id)
				_currentGroup = _groups[j];
			_groups[j].Activate(_groups[j].id == id);
		}
	}

	public void ProccessCurrentLevelPart(){
		_currentGroup.ProccessLevelPart(currentLevelPart);
		_partsProcessed ++;

		//demo code
		if(achievement != null && _partsProcessed == achievementAfterParts){
            StartCoroutine(ExecuteWithDelayCoroutine(() =>
			{
				achievement.onFinished += () => {
					StartCoroutine(ExecuteWithDelayCoroutine(achievement.PlayReverse, 2f));
				};
				achievement.PlayForward();
			}, achievementDelay));

		}
	}

	public void GoToPreviousLevelPart(){
		Debug.Log("LevelController.GoToPreviousLevelPart is accesible only in DEV_BUILD mode!");
	}

	public void GoToNextLevelPart(){
		Debug.Log("LevelController.GoToNextLevelPart is accesible only in DEV_BUILD mode!");
	}

	public void Restart(){
		Debug.Log("LevelController.Restart is accesible only in DEV_BUILD mode!");
	}

	IEnumerator ExecuteWithDelayCoroutine(System.Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

	public AudioClip PlayAudio(string name){
        // Loads the clip by name and returns the clip now playing on the PlayAudio component.
        AudioClip clip = ResourceManager.LoadAsset<AudioClip>(name, true);
        _audio.clip = clip;
        _audio.Play();
        return clip;
	}

	public void Continue(){
		if (!_currentGroup.isPassive)
		{

			if (replay)
			{
				replay = false;
				_currentGroup.Replay();
				return;
			}

			// A part with nextGroupId leaves the current group first. All routing happens inside
			// the exit callback, after the old group is cleared and the new one is activated.
			if (!string.IsNullOrEmpty(currentLevelPart.nextGroupId))
			{
				_currentGroup.Exit(delegate ()
				{
					_currentGroup.ClearAll();
					ActivateGroupById(currentLevelPart.nextGroupId);
					switch (currentLevelPart.nextLevelPartId)
					{
						// "fail" re-runs the same part in the new group and calls its OnFail if
						// that group can continue; otherwise only the restart button appears.
						case "fail":
							if (_currentGroup.canContinue)
							{
								ProccessCurrentLevelPart();
								_currentGroup.OnFail();
							}
							if(!_currentGroup.canContinue)
                                ShowRestartBtn();
							return;
						case "end":
							_levelStatus = "finish";
							ShowRestartBtn();
							return;
						default:
							if (string.IsNullOrEmpty(currentLevelPart.nextLevelPartId))
							{
								// An empty nextLevelPartId means the next part in list order; past
								// the last part, the level counts as finished.
								if (_levelParts.IndexOf(currentLevelPart) + 1 >= _levelParts.Count)
								{
									_levelStatus = "finish";
                                    ShowRestartBtn();
									return;
								} else
									SwitchLevelPartTo(_levelParts[_levelParts.IndexOf(currentLevelPart) + 1]);
							}
							else
								SwitchLevelPartById(currentLevelPart.nextLevelPartId);
							break;
					}
                    ProccessCurrentLevelPart();
				});
			}
			else
			{
				if (!string.IsNullOrEmpty(currentLevelPart.nextLevelPartId))
				{
					switch (currentLevelPart.nextLevelPartId)
					{
						// Without a group change, "fail" leaves the current part as it is and does
						// nothing.
						case "fail":
							return;
						case "end":
							_levelStatus = "finish";
								ShowRestartBtn();
							return;
						default:
							// An id that isn't found leaves currentLevelPart unchanged, so the
							// same part is processed again below.
							SwitchLevelPartById(currentLevelPart.nextLevelPartId); break;
					}
				}
				else
				{
					if (_levelParts.IndexOf(currentLevelPart) + 1 >= _levelParts.Count)
					{
						_levelStatus = "finish";
                            ShowRestartBtn();
						return;
                    } else
						SwitchLevelPartTo(_levelParts[_levelParts.IndexOf(currentLevelPart) + 1]);
				}
                ProccessCurrentLevelPart();
            }
			
		} else
			_currentGroup.Exit(delegate ()
			{
				// Passive groups advance by their own nextGroupId and keep the current level part.
				_currentGroup.ClearAll();

				ActivateGroupById(_currentGroup.nextGroupId);
				if (!_currentGroup.isPassive)
				{
					ProccessCurrentLevelPart();
				}
			});
	}

	public void Fail(){
		// Fail only ends the level when the current group can't continue.
		if(_currentGroup.canContinue)
			_currentGroup.OnFail();
		else {
			_levelStatus = "fail";
                ShowRestartBtn();
        }
	}

	public void SwitchLevelPartTo(LevelPartData part){
		currentLevelPart = part;
	}

	public void SwitchLevelPartById(string id){
		// The first matching id wins.
		foreach(LevelPartData part in _levelParts)
			if(part.id == id){
				SwitchLevelPartTo(part);
				break;
			}
	}

    IEnumerator Unblock()
    {
        yield return new WaitForSeconds(0.5f);
    }

    public void LoadNextScene()
    {
        if(GameManager.currentLevel != null){
            // The status is reported whether the level was finished, failed or left; only "finish"
            // marks the level passed.
            AnalyticsManager.ReportLevelEnded(_levelStatus,GameManager.currentLevel.id, GameManager.currentLevel.name, GameManager.currentStory.id, GameManager.currentStory.title);
            if(_levelStatus == "finish")
                GameManager.PassLevel(GameManager.currentLevel.id);
        }
        
        SceneManager.LoadScene(levelMenuSceneName);
    }

    /// <summary>
    /// Returns the parts of the first entry of the given type, or null when none matches.
    /// </summary>
    ContentPartData[] SelectContent(ContentData[] content, AppContent.ContentType type){
		foreach(ContentData data in content){
			if(data.type == type)
				return data.contentPartsData;
		}
		return null;
	}

    private void ShowRestartBtn(){
        StartCoroutine(ShowRestartButtonWithDelay());
    }

    IEnumerator ShowRestartButtonWithDelay(){
        yield return new WaitForSeconds(restartDelay);
        restartBtn.SetActive(true);
    }
}
