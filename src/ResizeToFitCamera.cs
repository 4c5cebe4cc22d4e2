/*
 * Stretches this sprite to fill the main orthographic camera's view and sets point filtering; an
 * object without a sprite renderer is left unchanged.
 */
using UnityEngine;

public class ResizeToFitCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
		var renderer = (SpriteRenderer)GetComponent("Renderer");
		if (renderer == null)
		{
			return;
		}
		renderer.sprite.texture.filterMode = FilterMode.Point;

		double width = renderer.sprite.bounds.size.x;
		double height = renderer.sprite.bounds.size.y;

		double worldScreenHeight = Camera.main.orthographicSize * 2.0;
		// Example: size 5 at 1920x1080 gives a view 10 high and about 17.8 wide.
		double worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

		transform.localScale = new Vector2((float)(worldScreenWidth / width), (float)(worldScreenHeight / height));
	}
}
