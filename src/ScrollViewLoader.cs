/*
 * Start creates a worker thread, but WaitForNet starts it only once the network is reachable. load
 * queries the high scores ordered by value, stores them highest first and records the player's
 * rank. Update then sees scoresLoaded on the main thread and starts PlaceIntoBoard, which adds one
 * row per frame and finally scrolls to the player's row. scores, myScorePosition and scoresLoaded
 * are written by the query callback and read on the main thread.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Firebase;
using Firebase.Unity.Editor;
using System.Linq;
using Firebase.Database;
using System.Threading;

/**
 * Reads highscores from remote database and lists them in a UI overlay, marking the player's own record
 * */
public class ScrollViewLoader : MonoBehaviour {

	//worker objects
	List<string> scores = new List<string>();
	/// <summary>
	/// Holds a 1-based rank, compared with j; -1 means the player's ID was not found.
	/// </summary>
	int myScorePosition = -1; //index
	Thread t;
	bool done = false;
	bool scoresLoaded = false;
	/// <summary>
	/// The next 1-based rank to place on the board.
	/// </summary>
	int j = 1;
	//thread worker objects
	GlobalData dat;
	//inspector objects
	public GameObject scrollTextPrefab;
	public GameObject netStatusDisplay;

	public Color markColor;
	GameObject myScore;
	public Scrollbar vert;
	public RectTransform window;
	public Canvas can;
	public string noNetText;
	public string loadingText;
	float oldHeight;

	void Start() {
		oldHeight = GetComponent<RectTransform> ().rect.height;
		t = new Thread(load);
		netStatusDisplay.SetActive (true);
		StartCoroutine ("WaitForNet");
		dat = FindObjectOfType (typeof(GlobalData)) as GlobalData;
	}

	IEnumerator WaitForNet() {
		while (true) {
			// This check runs once per frame until the network is reachable.
			if (Application.internetReachability.Equals (NetworkReachability.NotReachable)) {
				netStatusDisplay.GetComponent<Text> ().text = noNetText;
				yield return null;
			} else {
				netStatusDisplay.GetComponent<Text> ().text = loadingText;
				t.Start ();
				StopCoroutine ("WaitForNet");
				yield break;
			}
		}
	}

	IEnumerator PlaceIntoBoard() {
		while (true) {
			// When j passes the count, every row has been placed.
			if (j > scores.Count) {
				if (myScorePosition > -1) {
					move ();
				}
				netStatusDisplay.SetActive (false);
				StopCoroutine ("PlaceIntoBoard");
				yield break;
			}
			// Each entry needs two text objects, one for the rank label and one for the score.
			GameObject go = Object.Instantiate (scrollTextPrefab);
			go.transform.SetParent (transform);
			go.GetComponent<Text> ().text = j.ToString() + ". ";
			GameObject _go = Object.Instantiate (scrollTextPrefab);
			_go.transform.SetParent (transform);
			_go.GetComponent<Text> ().text = scores [j - 1];
			if (j == myScorePosition) {
				//mark
				go.GetComponent<Text> ().color = markColor;
				_go.GetComponent<Text> ().color = markColor;
				myScore = _go;
			}
			j++;
			yield return null;
		}
	}

	void load() {
		Debug.Log ("Started net thread");
		FirebaseApp.DefaultInstance.SetEditorDatabaseUrl("https://game-database.example/");
		DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference.Database.GetReference("SpaceBallsWars").Child("Highscores");
		// The ordering is ascending, so the children are reversed below. On a fault nothing is
		// set, and the board keeps showing the loading text.
		reference.OrderByValue().GetValueAsync().ContinueWith(task => {
			if (task.IsFaulted) {
				Debug.Log("Firebase NJEGAD! D:");

			}
			else if (task.IsCompleted) {
				DataSnapshot snapshot = task.Result;

				// Counts 1-based ranks in the reversed order, so the highest score is rank 1.
				int position = 1;
				//ovdej da uzemam scores vo obraten red
				foreach ( DataSnapshot child in snapshot.Children.Reverse()) {
					scores.Add(child.Value.ToString());
					if (child.Key.Equals(dat.data.scoreID)) {
						myScorePosition = position;
					}
					position++;
				}
				scoresLoaded = true;
			}
		});
	}

	void Update() {
		// done makes sure the coroutine starts only once after the scores arrive.
		if (scoresLoaded && !done) {
			StartCoroutine ("PlaceIntoBoard");
			done = true;
		}
	}

	/// <summary>
	/// Moves the content by the vertical distance from its own position to the marked row, measured
	/// in the scrollbar's local space, less five row heights.
	/// </summary>
	void move() {
		RectTransform rectTransform = GetComponent<RectTransform> ();
		rectTransform.anchoredPosition = new Vector2 (rectTransform.anchoredPosition.x,
			vert.transform.InverseTransformPoint (rectTransform.transform.position).y - 
			vert.transform.InverseTransformPoint (myScore.transform.position).y - 5 * myScore.GetComponent<RectTransform>().rect.size.y);
	}

}
