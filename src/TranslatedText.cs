/*
 * Displays a word that can swap to its translation. The text tween plays in reverse, and when it
 * finishes the text and width change, the WordController is told to resize, and the tween plays
 * forward again. Showing a translation schedules Hide after _translationDisplayTime through
 * Invoke, which swaps the word back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TranslatedText :UIElement
{
	[SerializeField] private Text _valueText;
	[SerializeField] private GameObject _textFrame;

	private Tween _valueTextAnim;
	private bool _translationShown;

	[SerializeField] private float _translationDisplayTime = 3.0f;

	private Vector2 _prefferedSize;

	public Vector2 prefferedSize
	{
		get{ return _prefferedSize; }
	}

	private string _text;
	private string _translation;
	private WordController _controller;

	public void Init(WordController controller, string text, string translation, int fontSize, bool ignoreTranslation)
	{
		this._controller = controller;
		_valueTextAnim = _valueText.GetComponent<Tween> ();
		this._text = text;

		// When translations are ignored, _translation stays unset.
		if(!ignoreTranslation) this._translation = translation;

		if (fontSize > 0) {
			_valueText.fontSize = fontSize;
		}


		// The size is measured with a trailing space, so prefferedSize, which WordController uses,
		// includes the gap between words. The text itself is then shown without the space.
		SetText (text + " ");
		UpdateSize (false);
		SetText (text);
		this._valueText.rectTransform.sizeDelta = new Vector2 (_valueText.preferredWidth, _valueText.preferredHeight);
			
		_textFrame.SetActive (!string.IsNullOrEmpty (translation) && !ignoreTranslation);

		_valueTextAnim.Play (true, true);
	}

	private void UpdateSize(bool widthOnly=false)
	{
		if (widthOnly) {
			this._prefferedSize.x = this._valueText.preferredWidth;
		} else {
			this._prefferedSize = new Vector2 (this._valueText.preferredWidth, this._valueText.preferredHeight);
		}

		this._valueText.rectTransform.sizeDelta = this._prefferedSize;
	}

	public void ShowTranslation(bool show, bool force)
	{
		// Repeating the current state returns early, so no tween replays.
		if (_translationShown == show) {
			return;
		}

		_translationShown = show;

		// This handler runs when the reverse play finishes, so the swap happens while the text is
		// hidden.
		_valueTextAnim.onFinished += () => {
			if (show) {
				SetText (_translation);
				// Only the width changes, so the height set by Init stays fixed across swaps.
				UpdateSize (true);
			} else {
				SetText (_text + " ");
				UpdateSize (true);
				SetText (_text);
			}

			_controller.OnResize ();
			_valueTextAnim.Play ();
		};

		_valueTextAnim.PlayReverse ();

		if (show) {
			Invoke ("Hide", _translationDisplayTime);
		}
	}

	private void SetText(string text)
	{
		_valueText.text = text;
		// The font is picked per string, so swapping to the translation can also swap the font.
		_valueText.font = SingletonScriptableObject<CommonResources>.Instance.GetFontForString (text);
	}

	private void Hide()
	{
		ShowTranslation (false, true);
	}
}
