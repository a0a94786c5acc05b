/*
 * A fillable blank in a gapped sentence, which reports taps to its GappedSentenceController
 * through OnGapSelected. Fill stores the chosen data and shows its text, and Clear swaps in a
 * fresh ContentPartData and empties the text. Both go through SetValue, which stores the value and
 * calls UpdateSize, so the gap's size follows its content.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GapController : ContentPartController<GappedSentenceController>
{
	[SerializeField] private Text _valueText;
	public float defaultGapWidth = 80;

	private string _currentValue;
	public string currentValue
	{
		get{ return _currentValue; }
	}

	private ContentPartData _currentData;
	public ContentPartData currentData
	{
		get{ return _currentData; }
	}

	public bool isFilled
	{
		get{ return !string.IsNullOrEmpty (_currentValue); }
	}

	private int _fontSize;
	private bool _invertText;

	/// <summary>
	/// The fields are set before the two-argument Init runs, because that override reads _fontSize.
	/// </summary>
	public void Init (GappedSentenceController controller, ContentPartData data, int fontSize, bool invertText, bool ignoreTranslation)
	{
		_fontSize = fontSize;
		_invertText = invertText;
		Init (controller, data, ignoreTranslation);
	}

	public override void Init (GappedSentenceController controller, ContentPartData data, bool ignoreTranslation)
	{
		// Gaps pass true to the base, so the ignoreTranslation argument is not stored in
		// _ignoreTranslation.
		base.Init (controller, data, true);

		if (_fontSize > 0) {
			_valueText.fontSize = _fontSize;
		}

		SetValue (null);
	}

	public override void UpdateSize ()
	{
		// An empty gap gets a fixed width. The "---" placeholder is set only to measure one line's
		// height, and is then cleared so nothing shows.
		if (string.IsNullOrEmpty (_currentValue)) {
			this._valueText.GetComponent<ContentSizeFitter> ().enabled = false;
			_valueText.text = "---";
			this.size = new Vector2 (defaultGapWidth, _valueText.preferredHeight);
			_valueText.text = null;
			this._valueText.rectTransform.sizeDelta = this.size;
		} else {
			// A filled gap lets the ContentSizeFitter size the text and takes its preferred size,
			// so the gap grows to fit the word.
			this._valueText.GetComponent<ContentSizeFitter> ().enabled = true;
			this.size = new Vector2 (_valueText.preferredWidth, _valueText.preferredHeight);
		}
	}

	private void SetValue(string value)
	{
		if (string.IsNullOrEmpty (value)) {
			_valueText.text = null;
		} else {
			// Combined with the trailing space added by Fill, "cat" is shown as " cat ", which
			// pads both sides; isFilled checks the stored value, not the shown text.
			_valueText.text = " " + value;
		}

		this._currentValue = value;
		UpdateSize ();
	}

	public void Fill(ContentPartData data, int pos)
	{
		this._currentData = data;
		SetValue (data.text + " ");
	}

	public void Clear()
	{
		this._currentData = new ContentPartData ();
		SetValue (null);
	}

	public override void OnPointerDown (PointerEventData e)
	{
		this._controller.OnGapSelected (this);
	}
}
