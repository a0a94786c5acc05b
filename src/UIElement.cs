/*
 * Wraps a UI RectTransform with lazily cached lookups of rect, canvas, layout element and tween.
 * It adds helpers for hiding, anchoring, converting positions to the outermost parent's space and
 * fading Graphic colours. size can point to a stored value instead of sizeDelta. The parent chain
 * and the graphics list are cached on first use and are not refreshed after reparenting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIElement : UIBehaviour {
	private RectTransform _rect;
	private Canvas _canvas;
	[HideInInspector]
	public bool overrideSize = false;
	private Vector2 _overridenSize;
	private List<RectTransform> _parents = new List<RectTransform>();
	private LayoutElement _layoutElement;
	private Tween _tween;
	private bool _isHidden = false;

	private Graphic[] _graphics;

	private Dictionary<Graphic, Coroutine> _activeAnimations = new Dictionary<Graphic, Coroutine>();
	
	public RectTransform rect {
		get {
			if (_rect == null) {
				_rect = transform as RectTransform;

				// The first access to rect also records the parent chain.
				if (_parents.Count == 0) {
					UpdateParents();
				}
			}

			return _rect;
		}
	}

	public Canvas canvas {
		get {
			if (_canvas == null) {
				_canvas = GetComponentInParent<Canvas>();
			}

			return _canvas;
		}
	}
	
	public Vector2 size {
		get { 
			return overrideSize ? _overridenSize : rect.sizeDelta;
		}
		set
		{
			if (overrideSize) {
				_overridenSize = value;
			}
			else {
				rect.sizeDelta = value;
			}
		}
	}

	public RectTransform canvasRect {
		get {
			if (_parents.Count == 0) {
				UpdateParents();
			}

			// The last entry is the outermost RectTransform ancestor, which is used as the canvas.
			// With no RectTransform parent the list is empty and this index throws.
			return _parents[_parents.Count - 1];
		}
	}

	public LayoutElement layoutElement {
		get {
			if (_layoutElement == null) {
				_layoutElement = GetComponent<LayoutElement>();
			}

			return _layoutElement;
		}
	}

	public Tween tween {
		get {
			if (_tween == null) {
				_tween = GetComponent<Tween>();
			}

			return _tween;
		}
	}

	public void SetParent(Transform parent) {
		transform.SetParent(parent as RectTransform);
	}

	public bool isHidden {
		get { return _isHidden; }
	}

	public void Hide(bool hide, bool useAlpha = false) {
		_isHidden = hide;

		// Graphics are collected only once, so children added later are not hidden.
		if (_graphics == null) {
			_graphics = GetComponentsInChildren<Graphic>();
		}

		foreach (var graphic in _graphics) {
			if (useAlpha) {
				var color = graphic.color;
				// Alpha mode leaves graphics enabled but invisible. Showing forces alpha to 1,
				// whatever it was before.
				color.a = hide ? 0 : 1;
				graphic.color = color;
			}
			else {
				graphic.enabled = !hide;
			}
		}
	}

	public Vector2 canvasPosition {
		get { return canvasRect.InverseTransformPoint(transform.position); }
		set { transform.position = canvasRect.TransformPoint(value); }
	}

	void UpdateParents() {
		for(var rect = transform.parent as RectTransform; rect != null; rect = rect.parent as RectTransform) {
			_parents.Add(rect);
		}
	}

	public void SetAnchor(TextAnchor anchor) {
		var pos = Vector2.zero;

		// Any anchor other than upper or lower centre falls back to (0,0), the bottom-left corner.
		switch (anchor) {
			case TextAnchor.UpperCenter:
				pos = new Vector2(0.5f, 1);
				break;
			case TextAnchor.LowerCenter:
				pos = new Vector2(0.5f, 0);
				break;
		}

		SetAnchor(pos);
	}

	public void SetAnchor(Vector2 pos) {
		rect.anchorMin = pos;
		rect.anchorMax = pos;
	}

	/// <summary>
	/// 给目标物体上的Graphic颜色做过渡，例如给Text或者Image的颜色做过渡
	/// </summary>
	public void AnimateColor(Graphic graphic, Color targetColor, float duration) {
		if (duration > 0)
		{
			// A fade already running on the same graphic is stopped, so two coroutines never set
			// its colour at once.
			if (_activeAnimations.ContainsKey(graphic))
			{
				StopCoroutine(_activeAnimations[graphic]);
				_activeAnimations.Remove(graphic);
			}

			_activeAnimations.Add(graphic, StartCoroutine(ColorAnimation(graphic, targetColor, duration)));
		}
		else
		{
			graphic.color = targetColor;
		}
	}

	IEnumerator ColorAnimation(Graphic graphic, Color targetColor, float duration) {
		float startTime = Time.time;
		Color startColor = graphic.color;
		// Example: with a duration of 2 s, t is 0.25 after 0.5 s. The loop exits before t reaches
		// 1, so the final colour is set after it.
		while(Time.time - startTime < duration) {
			float t = (Time.time - startTime) / duration;
			graphic.color = Color.Lerp(startColor, targetColor, t);
			yield return null;
		}
		graphic.color = targetColor;
		_activeAnimations.Remove(graphic);
	}
}
