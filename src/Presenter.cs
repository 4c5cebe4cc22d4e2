using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the end-of-round overlay and keeps the retry count in PlayerPrefs under "Retries".
/// </summary>
public class Presenter : MonoBehaviour {

	public Text text;
	public Text textShadow;
	public Text retryDisplay;
	public Button buttonBack;
	public Button buttonWin;
	public Button buttonWinRetry;
	public Button buttonLoose;
	public GameObject leaderboard;
	public AudioClip winEffect;
	public AudioClip looseEffect;

	public int maxRetries = 3;

	bool gameFinished = false;

	void Update() {
		if (!this.gameObject.activeSelf) {
			return;
		}
		// Runs every frame while active, and hides the retry button once more retries are used than
		// maxRetries, which a video closed without reward on the last retry does.
		int remainingRetries = maxRetries - PlayerPrefs.GetInt ("Retries");
		Debug.Log ("Mohhhhh: " + PlayerPrefs.GetInt ("Retries") + " o: " + remainingRetries);
		if (remainingRetries >= 0) {
			retryDisplay.text = remainingRetries + "x ";
		} else {
			retryDisplay.gameObject.SetActive (false);
			buttonLoose.gameObject.SetActive (false);
		}
	}

	public void Loose(string reason) {
		Time.timeScale = 0;
		text.gameObject.SetActive (true);
		text.text = "You lost\n" + reason;
		textShadow.gameObject.SetActive (true);
		textShadow.text = "You lost\n" + reason;
		AudioSource audio = GetComponent<AudioSource> ();
		audio.clip = looseEffect;
		audio.Play ();

		// The count is read before it is incremented, so the last allowed retry still shows the
		// retry button.
		int remainingRetries = maxRetries - PlayerPrefs.GetInt ("Retries");
		if (remainingRetries > 0) {
			PlayerPrefs.SetInt ("Retries", PlayerPrefs.GetInt ("Retries") + 1);
			retryDisplay.gameObject.SetActive (true);
		}

		leaderboard.SetActive (true);
		buttonBack.gameObject.SetActive (true);
		buttonLoose.gameObject.SetActive (remainingRetries > 0);
		gameFinished = true;
	}

	public void Win(string score) {
		Time.timeScale = 0;
		text.gameObject.SetActive (true);
		text.text = "You win\nscore: " + score;
		textShadow.gameObject.SetActive (true);
		textShadow.text = "You win\nscore: " + score;
		AudioSource audio = GetComponent<AudioSource> ();
		audio.clip = winEffect;
		audio.Play ();
		// A win resets the retry budget for the next level.
		PlayerPrefs.SetInt ("Retries", 0);

		leaderboard.SetActive (true);
		buttonBack.gameObject.SetActive (true);
		buttonWin.gameObject.SetActive (true);
		buttonWinRetry.gameObject.SetActive (true);
		// Level still holds the 0-based level just won, as PlayerController raises it after Win, so
		// +2 gives the 1-based number of the following level.
		buttonWin.GetComponentInChildren<Text> ().text = "Continue to level " + (PlayerPrefs.GetInt ("Level") + 2);

		gameFinished = true;
	}
		

	public bool isGameFinished {
		get {
			return gameFinished;
		}
	}
}
