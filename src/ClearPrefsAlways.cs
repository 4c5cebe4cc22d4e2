/*
 * Erases every PlayerPrefs key each time this object starts.
 */
using UnityEngine;

public class ClearPrefsAlways : MonoBehaviour {
    void Start()
    {
        PlayerPrefs.DeleteAll();
    }
}
