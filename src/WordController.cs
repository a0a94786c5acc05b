/*
 * One tappable word in a SentenceController. Init passes the text and translation, swapped when
 * invertText is set, to TranslatedText, and attaches a clip when the data has a soundId. The word
 * then sizes itself from TranslatedText's preferred size. Taps go to the controller through
 * OnWordSelected. ShowTranslation forwards to TranslatedText and plays the clip when showing, and
 * OnResize passes size changes up to the sentence.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WordController :ContentPartController<SentenceController>
{
	[SerializeField] private TranslatedText _translatedText;
	private bool _isTranslated;

	private int _fontSize;
	private bool _invertText;

	/// <summary>
	/// The fields are set before the override runs, because it reads _fontSize and _invertText.
	/// </summary>
	public void Init (SentenceController controller, ContentPartData data, int fontSize, bool invertText, bool ignoreTranslation)
	{
		_fontSize = fontSize;
		_invertText = invertText;
		Init (controller, data, ignoreTranslation);
	}

	private PlayAudio _audio;
	private AudioClip _clip;

	public override void Init (SentenceController controller, ContentPartData data, bool ignoreTranslation)
	{
		base.Init (controller, data, ignoreTranslation);

		if(_invertText)
		{
			// Inverting shows the translation first and makes the original text the thing
			// revealed.
			_translatedText.Init (this, data.translation, data.text, _fontSize, ignoreTranslation);
		} else 
		{
			_translatedText.Init (this, data.text, data.translation, _fontSize, ignoreTranslation);
		}

		if (!string.IsNullOrEmpty (data.soundId)) {
			// An existing PlayAudio is reused, and one is added only when none is present.
			_audio = this.GetComponent<PlayAudio> ();
			if (_audio == null) {
				_audio = this.gameObject.AddComponent<PlayAudio> ();
			}

			_clip = ResourceManager.LoadAsset<UnityEngine.AudioClip> (data.soundId, true);
			_audio.clip = _clip;
		} else if (_audio != null) {
			// Data without a sound silences the PlayAudio an earlier Init left.
			_audio.clip = _clip = null;
		}

		// A word with a sound but no translation text still counts as translated while
		// translations are not ignored, so tapping it can play its clip.
		_isTranslated = (!string.IsNullOrEmpty (data.translation)) || (!string.IsNullOrEmpty (data.soundId) && !ignoreTranslation);


		UpdateSize ();
	}

	/// <summary>
	/// Called by TranslatedText after a swap, so this part and then the whole sentence re-lay out.
	/// </summary>
	public void OnResize()
	{
		this.UpdateSize ();
		this._controller.OnResize ();
	}

	public override void UpdateSize ()
	{
		this.size = _translatedText.prefferedSize;
	}

	public override void OnPointerDown (PointerEventData e)
	{
		this._controller.OnWordSelected (this);
	}

	public void ShowTranslation(bool show, bool force)
	{
		if (!_isTranslated || _ignoreTranslation) {
			return;
		}

		_translatedText.ShowTranslation (show, force);

		if (show && _audio != null) {
			_audio.Play ();
		}
	}

}
