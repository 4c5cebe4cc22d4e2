/*
 * Sets the orthographic camera size so the target sprite's width, plus a margin on each side,
 * spans the screen.
 */
using UnityEngine;

public class ResizeCameraToFitScreen : MonoBehaviour
{
	public Transform target;

	public float margin;

	void Start()
	{
		var renderer = target.GetComponent<SpriteRenderer>(); 
		Camera.main.orthographicSize = System.Convert.ToSingle(renderer.bounds.size.x * Screen.height / Screen.width * (0.5 + margin));
	}
}
