/*
 * At Start, reads width, height and area from the first three points of the object's
 * EdgeCollider2D.
 */
using UnityEngine;

public class Bounds : MonoBehaviour {

	public float area, width, height;

	// Use this for initialization
	void Start () {
		Vector2[] points = GetComponent<EdgeCollider2D> ().points;
		
		// Points 0–1 give the width and points 1–2 the height; e.g. (0,0),(4,0),(4,3) gives 4, 3
		// and area 12.
		width = Mathf.Abs((points[0] - points[1]).x);
		height = Mathf.Abs((points[1] - points[2]).y);
		area = width * height;
	}
	
}
