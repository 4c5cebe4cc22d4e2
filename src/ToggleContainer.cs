using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Exposes a UI Toggle's state together with the preference key it stands for.
/// </summary>
public class ToggleContainer : MonoBehaviour {

	[Tooltip("Preference name")]
	public string _pref;

	public int initalValue;

	public bool checkIfPrefExists;
	
	// Use this for initialization
	void Start () {
		// A missing preference is stored with the initial value, so that ToggleMethods saves later
		// changes; the toggle shows what is saved.
		if (!PlayerPrefs.HasKey(_pref)) {
			PlayerPrefs.SetInt(_pref, initalValue);
		}
		this.GetComponent<Toggle>().isOn = PlayerPrefs.GetInt(_pref) == 1;
	}

	public string property { get { return _pref; } }

	public bool isOn { get { return this.GetComponent<Toggle>().isOn; } }
}
