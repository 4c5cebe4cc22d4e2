/*
 * Turns off this object's Animator at Start when the named PlayerPrefs key exists, whatever its
 * value.
 */
using UnityEngine;

public class DisableAnimationIfPref : MonoBehaviour {
    public string prefName;
    void Start() {
        if (PlayerPrefs.HasKey(prefName)) {
            GetComponent<Animator>().enabled = false;
            Debug.Log("Roza panther");
        }
    }
}
