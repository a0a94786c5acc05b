using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sentence whose "<gap>" parts are blanks that answers fill in order; tapping a filled blank
/// empties it again and hands its answer back through onGapCleared.
/// </summary>
public class GappedSentenceController : SentenceController
{
	[SerializeField]
	protected GameObject _gapPrefab;

	/// <summary>
	/// Gets the answer of a gap the player emptied. Gaps are emptied only while someone listens,
	/// because only the build-sentence handlers take a placed word back.
	/// </summary>
	public event Action<ContentPartData> onGapCleared;

	private float _defaultGapWidth;
	private List<GapController> _gaps = new List<GapController>();

	public void Init(ContentPartData[] data, int fontSize, bool invertText, bool ignoreTranslations, float defaultGapWidth)
	{
		_defaultGapWidth = defaultGapWidth;
		_gaps.Clear();
		base.Init(data, fontSize, invertText, ignoreTranslations);
	}

	protected override void CreatePart(ContentPartData data, int fontSize, bool invertText, bool ignoreTranslation)
	{
		if (!data.text.Contains("<gap>")) {
			base.CreatePart(data, fontSize, invertText, ignoreTranslation);
			return;
		}
		GapController gap = Instantiate(_gapPrefab, rect).GetComponent<GapController>();
		gap.defaultGapWidth = _defaultGapWidth;
		gap.Init(this, data, fontSize, invertText, ignoreTranslation);
		_gaps.Add(gap);
		_elements[_elIndex] = gap;
		_elIndex++;
	}

	/// <summary>
	/// Puts the answer into the first empty gap and reflows the sentence; with every gap filled
	/// nothing changes.
	/// </summary>
	public void FillGap(ContentPartData data)
	{
		for (int j = 0; j < _gaps.Count; j++) {
			if (!_gaps[j].isFilled) {
				_gaps[j].Fill(data, j);
				OnResize();
				return;
			}
		}
	}

	public void OnGapSelected(GapController gap)
	{
		if (!gap.isFilled || onGapCleared == null)
			return;
		ContentPartData data = gap.currentData;
		gap.Clear();
		OnResize();
		onGapCleared(data);
	}
}
