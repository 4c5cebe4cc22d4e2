/*
 * Shows the best score from the scene's GlobalData in this Text, or "None" when GlobalData holds
 * no data.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayBestScore : MonoBehaviour {
	
	void Start () {
        GlobalData db = FindObjectOfType(typeof(GlobalData)) as GlobalData;
        GetComponent<Text>().text = db.data == null ? "None" : db.data.score.ToString();
    }
}
