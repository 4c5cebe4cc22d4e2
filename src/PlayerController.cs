/*
 * Runs one round of a ball-filling game: while time runs, each click spawns a ball at the cursor
 * that grows while the button is held and is kept inside bounds. A ball is released on button up,
 * on reaching maxScale, or on touching a loose ball or an enemy. The release flag carries that
 * decision into the next frame's release step, which drops the ball under gravity, adds its area
 * to the covered total and checks for a win or a loss. A win raises the Level pref and saves the
 * high score through GlobalData.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class PlayerController : MonoBehaviour {

	[Tooltip("In seconds")]
	public int timeLimit = 180;
	public int maxBalls = 10;
	public int increaseWinPercentageAt = 22;
	public int saveEvery = 9;

	[Tooltip("In percent")]
	public float winAreaIncrease = 5;
	public float winningPercentage = 50;
	public float growRate = 0.1f;
	public float startScale = 1;
	public float maxScale = 4;
	public float gravityMultiplier = 9.8f;

	public GameObject prefabBall;
	public Presenter presenter;
	public Bounds bounds;
	public Text ballCounter;
	public Text timeDisplay;
	public Text progressMeter;

	//data
	int ballCount;
	GameObject current;
	float currentScale;
	float currentArea;
	bool release;
	bool varGravity;
	int countdown;
	float secondCountdown;
	int finalScore;

	public float CurrentAreaProcent
	{
		get {
			return ((currentArea) / bounds.area) * 100;
		}
	}

	// Use this for initialization
	void Start () {
		SelectRandomTextureWeighted.ResetWeight ();
		ballCounter.text = (maxBalls-ballCount).ToString() + " / " + maxBalls.ToString();
		Time.timeScale = 1;
		int level = PlayerPrefs.GetInt ("Level");
		if (level >= increaseWinPercentageAt) {
			// Example: level 25 with the threshold at 22 and a step of 5 gives 50 + 4 * 5 = 70
			// percent.
			winningPercentage += (level - increaseWinPercentageAt + 1) * winAreaIncrease;
		}
		Debug.Log ("Starting @ level " + level + "with win percent: " + winningPercentage);
	}

	void Update () {
		// Presenter sets the time scale to zero on a win or a loss, and that stops all play here.
		if (Time.timeScale > 0) {
			//#handle timer
			if (secondCountdown > 1) {
				// The overshoot and this frame's time carry over into the next second.
				secondCountdown += Time.deltaTime - 1;
				countdown++;
			} else {
				secondCountdown += Time.deltaTime;
			}
			int timer = timeLimit - countdown;
			System.TimeSpan t = System.TimeSpan.FromSeconds (timer);
			// Example: 65 of 180 seconds elapsed leaves 115, shown as 1:55.
			timeDisplay.text = t.Minutes.ToString () + ":" + t.Seconds.ToString ("00");
			if (timer == 0) {
				presenter.Loose (System.String.Empty);
			}


			// # physics activity
			// # handle ball release

			AudioSource audio = GetComponent<AudioSource> ();
			if (release) {
				if (current != null) {
					current.layer = LayerMask.NameToLayer ("BallLoose");
					current.GetComponent<Rigidbody2D> ().gravityScale = 1;
					current.GetComponent<Rigidbody2D> ().velocity = Vector3.zero;
					//#store controlled volume
					currentArea += Mathf.PI
					* Mathf.Pow (current.GetComponent<CircleCollider2D> ().radius * currentScale, 2);
					// This shows progress toward the goal, not coverage: 30 percent covered with a
					// 50 percent goal shows 60%.
					int procent = (int) ((CurrentAreaProcent * 100) / winningPercentage);
					progressMeter.text = procent >= 100 ? "finish" : procent.ToString () + "%";
					//increase mass with scale for stricter strategy
					Rigidbody2D rb = current.GetComponent<Rigidbody2D> ();
					// Mass grows with the square of the scale factor, so a ball grown from scale 1
					// to 2 weighs four times as much.
					rb.mass *= Mathf.Pow (currentScale / startScale, 2);
				}

				// Score example: 100 seconds left and 4 of 10 balls used on level 0 gives (100 +
				// 150) * 2 * 1 = 500.
				if (currentArea / bounds.area > winningPercentage * 0.01) {
					//Win scenario
					finalScore = (timer + ((maxBalls - ballCount) * 25)) * 2 * (PlayerPrefs.GetInt("Level") + 1);
					presenter.Win (finalScore.ToString ());
					// Presenter.Win above still reads the old Level, so this increase must come
					// after it.
					int newLevel = PlayerPrefs.GetInt ("Level") + 1;
					PlayerPrefs.SetInt ("Level", newLevel);
					GlobalData dat = FindObjectOfType (typeof(GlobalData)) as GlobalData;
					if (dat.data.score < finalScore) {
						dat.data.score = finalScore;
						dat.Save (true);
					}
					//every saveEvery levels writes a serialized copy
					if (newLevel % saveEvery == 0) {
						dat.data.multipleOfLevel = newLevel;
						Debug.Log ("Wrote save: " + (newLevel / saveEvery));
						dat.Save (false);
					}
				} else if (ballCount == maxBalls) {
					// Using all balls without reaching the goal loses, and this is checked only
					// after a release.
					presenter.Loose (System.String.Empty);
				}
				if (audio.isPlaying) {
					audio.Stop ();
				}
				release = false;
			}

			// # ball placing and growth if collides
			if (Input.GetMouseButtonDown (0)) {
				//prefab setup
				current = Object.Instantiate (prefabBall);
				Vector3 loc = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				loc.z = 1;
				current.transform.position = loc;
				currentScale = startScale;
				ballCount++;
				ballCounter.text = (maxBalls-ballCount).ToString() + " / " + maxBalls.ToString();

			}
			if (current != null) {
				//growth logic
				if (LayerMask.LayerToName (current.layer) == "Ball") {
					//touch check
					List<string> list = current.GetComponent<MarkAsTouchedByLayer> ().touched;
					if (list.Count > 0) {
						//touch another blue ball
						if (list.Contains ("BallLoose")) {
							// Returning leaves release set, so the next frame's release step makes
							// the ball loose.
							release = true;
							return;
						} 
						//touch cannon or laser
						else if (list.Contains ("Enemy")) {
							// In Unity a destroyed object compares equal to null afterwards, so
							// this ball adds no area in the release step.
							Destroy (current);
							release = true;
							return;
						}
					} 

					//check for press
					if (Input.GetMouseButton (0)) {
						//press
						if (audio.isPlaying == false) {
							audio.Play ();
						}
						//growth
						bool increase = currentScale < maxScale;
						// Growth is linear: a growRate of 0.1 per second takes 30 seconds from
						// scale 1 to 4.
						currentScale = increase ? currentScale + growRate * Time.deltaTime : currentScale;
						float radius = current.GetComponent<CircleCollider2D> ().radius * currentScale;
						Vector3 position = Camera.main.ScreenToWorldPoint (Input.mousePosition);
						position.z = 1;
						// Bounds are treated as centred on the origin: with width 10 and radius 1,
						// x = 4.5 is pulled in to 4 so the ball stays inside.
						if (bounds.width / 2 - Mathf.Abs(position.x) < radius) {
							position.x = Mathf.Abs(bounds.width / 2 - radius) * (position.x > 0 ? 1 : -1);
						}
						if (bounds.height / 2 - Mathf.Abs(position.y) < radius) {
							position.y = Mathf.Abs(bounds.height / 2 - radius) * (position.y > 0 ? 1 : -1);
						}
						current.transform.position = position;
						current.transform.localScale = Vector2.one * currentScale;
						//after max scale limit is reached then release the ball
						release = !increase;
					} 
					if (Input.GetMouseButtonUp (0)) {
						//release
						release = true;
					}
				}
			}
		}
	}
}
