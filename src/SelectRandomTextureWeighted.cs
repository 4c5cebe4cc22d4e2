using UnityEngine;

public class SelectRandomTextureWeighted : MonoBehaviour {

	public Sprite[] spriteList;
	public float decrementFactor;

	/// <summary>
	/// Static, so the weights are shared by every instance and kept between scenes until
	/// ResetWeight.
	/// </summary>
	static WeightedProbability wp;

	// Use this for initialization
	void Start () {
		SpriteRenderer renderer = GetComponent<SpriteRenderer> ();
		if (wp == null) {
			wp = new WeightedProbability (spriteList.Length, decrementFactor);
		}
		if (renderer != null) {
			int i = wp.GetRandomIndex();
			// The int version of Random.Range excludes its upper bound, so the fallback can pick
			// every sprite.
			renderer.sprite = spriteList [i > -1 ? i : Random.Range(0, spriteList.Length)];
		} else {
			Debug.Log ("Sprite renderer null!");
		}
	}

	public static void ResetWeight() {
		if (wp == null) {
			return;
		}
		wp.Restart ();
	}
}
