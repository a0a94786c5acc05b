/*
 * Story list entry that shows a thumbnail, name and description. It passes its story to the
 * callback when its button is clicked and can show a progress percentage.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StoryListItem : MonoBehaviour {
	[SerializeField] private Image _storyThumbnail;
	[SerializeField] private Text _storyNameText;
	[SerializeField] private Text _storyDescriptionText;
	[SerializeField] private Text _storyProgressText;
	[SerializeField] private Image _storyProgressbarImage;

	[SerializeField] private Button _button;

	string _storyId;
	
	[SerializeField] private Vector2 _storyNameCoord = new Vector2(106, 20);
	[SerializeField] private string _storyProgressTextFormat = "{0} {1:0}%";

	/// <summary>
	/// 往story列表添加一个item
	/// </summary>
	public void Init(string id, Sprite img, string name, string description, Action<StoryData> callback, StoryData data, bool available) {
		_storyId = id;
		
		if (img != null) {
			_storyThumbnail.sprite = img;
			_storyThumbnail.color = Color.white;
		}
		else {
			// Without an image the thumbnail is tinted black, so a missing picture shows as a
			// solid block.
			_storyThumbnail.color = Color.black;
		}
		
		_storyNameText.text = name;
		_storyDescriptionText.text = description;
		_storyNameText.GetComponent<RectTransform>().anchoredPosition = _storyNameCoord;

		// Each Init call adds another listener, so initialising one item twice fires the callback
		// twice per click.
		_button.onClick.AddListener(() => { callback(data); });
		_button.interactable = available;
	}

	public void UpdateProgress(float progress) {
		// Progress runs from 0 to 1; for example, 0.42 gives the label followed by 42%.
		_storyProgressText.text = string.Format(_storyProgressTextFormat, "进展", progress * 100f);
		_storyProgressbarImage.fillAmount = progress;
	}
}
