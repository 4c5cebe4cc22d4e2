/*
 * Saves a toggle's state as 1 or 0 under its preference, but only if that preference already
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleMethods : MonoBehaviour {

	public void setProperty (ToggleContainer toggle) {
		Debug.Log("Thing: " + toggle.isOn);
		if (PlayerPrefs.HasKey(toggle.property)) {
			PlayerPrefs.SetInt(toggle.property, toggle.isOn ? 1 : 0);
		}
	}
}
