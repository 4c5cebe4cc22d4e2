/*
 * Invokes the configured event once at start if the named player pref exists, whatever its value.
 */
using UnityEngine;

public class RunMethodIfPrefSet : MonoBehaviour {

	public string prefName;
	public UnityEngine.Events.UnityEvent theMethod;

	void Start() {
		if (PlayerPrefs.HasKey (prefName)) {
			theMethod.Invoke ();
		}
	}
}
