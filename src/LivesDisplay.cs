/*
 * Spawns one Life per life under folder and turns them off from the front as lives drop.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

public class LivesDisplay :MonoBehaviour
{
	public GameObject lifePrefab;
	public RectTransform folder;

	private List<Life> _lives = new List<Life>();

	public void Init(int lives)
	{
		// The new icons are appended, so calling Init again adds to the existing ones.
		for (int i = 0; i < lives; i++) {
			var l = Instantiate (this.lifePrefab, this.folder);
			var life = l.GetComponent<Life> ();
			life.Activate (true);
			this._lives.Add (life);
		}
	}

	public void SetValue(int lives)
	{
		// With 5 icons, SetValue(3) turns off the first 2. Nothing is turned back on, so raising
		// lives does not restore icons.
		for (int i = 0; i < Mathf.Max(0, (this._lives.Count - lives)); i++) {
			this._lives [i].Activate (false);
		}
	}
}
