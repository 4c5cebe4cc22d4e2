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
		// Every toggle starts checked, whatever is saved.
		this.GetComponent<Toggle>().isOn = true;
	}

	public string property { get { return _pref; } }

	public bool isOn { get { return this.GetComponent<Toggle>().isOn; } }
}
