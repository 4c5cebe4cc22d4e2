/*
 * At start, follows the chain of names in varNames from obj, reading at each step a public
 * property or field of that name from the previous value. It stores the final int, float or string
 * in the player pref prefName.
 */
using UnityEngine;
using System;
using System.Reflection;

public class SetPrefToVarStart : MonoBehaviour {

	public string prefName;
	public string[] varNames;
	public MonoBehaviour obj;

	void Start() {
		if (obj != null) {
			object val = obj;
			FieldInfo f;
			PropertyInfo p;
			for (int i = 0; i < varNames.Length; i++) {
				p = val.GetType ().GetProperty (varNames [i]);
				f = val.GetType ().GetField (varNames [i]);
				// The first missing name stops the walk, and no pref is written.
				if (p == null && f == null) {
					Debug.Log ("No field or property with name " + varNames [i] + " in object " + val + " was found");
					return;
				}
				// A property is preferred over a field of the same name. Example: {"presenter",
				// "maxRetries"} on a PlayerController reads presenter, then maxRetries.
				val = p == null ? val.GetType ().GetField (varNames [i]).GetValue (val) : val.GetType ().GetProperty (varNames [i]).GetValue (val, null);
			}
			// Types are matched exactly, so a double or bool is only logged.
			if (val.GetType ().Equals (typeof(Int32))) {
				PlayerPrefs.SetInt (prefName, (int)val);
			} else if (val.GetType ().Equals (typeof(System.Single))) {
				PlayerPrefs.SetFloat (prefName, (float)val);
			} else if (val.GetType ().Equals (typeof(System.String))) {
				PlayerPrefs.SetString (prefName, (string)val);
			} else {
				Debug.Log ("Unsupported primative for player pref " + val.GetType ());
			}
		} else {
			Debug.Log ("Object is null, can't check variable");
		}
	}
}
