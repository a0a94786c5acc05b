using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays named animations, each a frame range of a video, through the VideoManager on the same
/// object; a finished part is followed by the part its nextVideoPartID names.
/// </summary>
public class AnimationManager : MonoBehaviour
{
	[Serializable]
	public class AnimationPart
	{
		public string id;
		public string videoName;
		public VideoPartSettings settings;
	}

	public List<AnimationPart> animations = new List<AnimationPart>();

	private VideoManager _videoManager;
	// Counts PlayById calls, so a callback or timer of an animation that was replaced does nothing.
	private int _playCount;

	/// <summary>
	/// With preferredDuration above zero (the length of the voice line), a looping part moves on to
	/// its next part after that long; otherwise it loops until another animation is played.
	/// </summary>
	public void PlayById(string id, float preferredDuration = -1)
	{
		AnimationPart part = animations.Find(item => item.id == id);
		if (part == null) {
			Debug.LogWarning("No animation with id " + id);
			return;
		}
		if (_videoManager == null) {
			_videoManager = GetComponent<VideoManager>();
		}

		_playCount++;
		int playCount = _playCount;
		string nextId = part.settings.nextVideoPartID;
		_videoManager.PlayVideoPart(part.videoName, part.settings, () => {
			if (!string.IsNullOrEmpty(nextId))
				StartCoroutine(PlayNext(nextId, 0f, playCount));
		});
		if (part.settings.loop && preferredDuration > 0 && !string.IsNullOrEmpty(nextId)) {
			StartCoroutine(PlayNext(nextId, preferredDuration, playCount));
		}
	}

	/// <summary>
	/// Waits at least a frame, so the next part does not start inside the player's finish callback,
	/// which clears the callbacks after it returns.
	/// </summary>
	private IEnumerator PlayNext(string id, float delay, int playCount)
	{
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		} else {
			yield return null;
		}
		if (playCount == _playCount) {
			PlayById(id);
		}
	}
}
