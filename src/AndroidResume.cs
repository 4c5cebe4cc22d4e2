/*
 * When the app returns from the background and the presenter reports the game unfinished, sets
 * time scale to 0 and shows a button whose resume() restarts time.
 */
using UnityEngine;

public class AndroidResume : MonoBehaviour {
	public GameObject resButton;
	public Presenter presenter;

	void OnApplicationPause(bool pauseStatus)
	{
	    if(!pauseStatus && !presenter.isGameFinished) {
			Time.timeScale = 0;

			resButton.SetActive(true);
		}
	}
	public void resume()
	{
		Time.timeScale = 1;
		resButton.SetActive(false);
	}
}
