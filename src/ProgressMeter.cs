/*
 * Draws a bar that shrinks from fullBar pixels to zero as the covered area approaches the winning
 * percentage.
 */
using UnityEngine;

public class ProgressMeter : MonoBehaviour {

	public PlayerController pi;
	public Texture2D tex;
	public float width;
	public float fullBar;
	public float x;
	public float y;

	float ratio;

	void Start() {
		ratio = fullBar / pi.winningPercentage;
	}

	void OnGUI() {
		float o = fullBar - ratio * pi.CurrentAreaProcent;
		Rect r = new Rect(x, y, o > 0 ? o : 0, width);
		GUI.DrawTexture(r, tex);
	}
}
