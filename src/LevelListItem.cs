/*
 * A clickable level entry that shows its number, tints its body by level type and passes its level
 * to the callback when its Button is clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelListItem : MonoBehaviour
{
	public Text numberText;
	public Image body;
	public GameObject checkmark;

	[Header("Exatra")]
	public Image icon;
	public Text title;
	public Text subtitle;

	public Color passedColor = Color.white;
	public Color storyColor = Color.white;
	public Color triviaColor = Color.white;

	private Button _button;
	private LevelData _data;

	public void Init(int number, LevelData data, bool passed, Action<LevelData> callback)
	{
		_data = data;
		numberText.text = number.ToString();
		checkmark.SetActive(passed);

		// Any other level type keeps the prefab's body colour.
		switch (data.type)
		{
			case AppContent.LevelType.Story_Level:
				body.color = storyColor;
				break;

			case AppContent.LevelType.Trivia_Level:
				body.color = triviaColor;
				break;
		}

		_button = GetComponent<Button>();
		_button.onClick.AddListener(() => { callback(data); });

		// Replaces the passed flag set above with the result stored in GameManager.
		UpdateCheckmark();
	}

	private void UpdateCheckmark()
	{
		if (checkmark == null) {
			return;
		}

		checkmark.SetActive(GameManager.LevelPassed(_data.id));
	}
}
