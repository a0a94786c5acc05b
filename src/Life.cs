/*
 * Shows one life icon by enabling one of two skin objects and hiding the other.
 */
using UnityEngine;
using UnityEngine.UI;

public class Life : MonoBehaviour
{
	public GameObject activeSkin;
	public GameObject inactiveSkin;

	public void Activate(bool active)
	{
		this.activeSkin.SetActive (active);
		this.inactiveSkin.SetActive (!active);
	}
}
