using UnityEngine;

public class SetObjectStateIfPref : MonoBehaviour {

	public GameObject obj;
	public string prefName;
	public int val;
	public bool to;

	// Update is called once per frame
	void Update () {
		// Runs every frame, and GetInt returns 0 for a missing key, so val 0 also matches when the
		// key is unset.
		if (PlayerPrefs.GetInt (prefName).Equals (val)) {
			obj.SetActive (to);
		}
	}
}
