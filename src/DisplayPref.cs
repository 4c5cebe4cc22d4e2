/*
 * Shows an int PlayerPrefs value plus add every frame; an unset key counts as 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayPref : MonoBehaviour {

	public string prefName;
	public int add;

	void Update () {
		GetComponent<Text>().text = "" + (PlayerPrefs.GetInt(prefName) + add);
	}
}
