/*
 * Writes to into the player pref prefName at start and overwrites any earlier value.
 */
using UnityEngine;

public class SetSpecificPref : MonoBehaviour {

	public string prefName;
	public int to;

	void Start() {
		PlayerPrefs.SetInt (prefName, to);
	}


}
