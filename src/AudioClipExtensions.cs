using UnityEngine;

public static class AudioClipExtensions
{
	/// <summary>
	/// The clip's length in seconds.
	/// </summary>
	public static float GetDuration(this AudioClip clip)
	{
		return clip.length;
	}
}
