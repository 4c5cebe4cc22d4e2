/*
 * Deletes the single PlayerPrefs key named by property when this object starts.
 */
using UnityEngine;

public class ClearSpecificPref : MonoBehaviour {
    public string property;
	void Start () {
        PlayerPrefs.DeleteKey(property);
	}
}
