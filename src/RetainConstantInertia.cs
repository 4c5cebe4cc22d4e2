/*
 * Keeps a body moving at roughly one speed: at start and whenever a collision ends, velocity is
 * reset to magnitude times its direction plus a random offset.
 */
using UnityEngine;

public class RetainConstantInertia : MonoBehaviour {

	public float magnitude;
	[Tooltip("Randomize movement a little, prevents from getting caught on one axis")]
	public float maxOffset;

	// Use this for initialization
	void Start () {
		Rigidbody2D rb = GetComponent<Rigidbody2D> ();
		if (rb != null) {
			// The offset is added before scaling, so the speed can differ from magnitude; a body
			// at rest gets only the scaled offset.
			rb.velocity = magnitude * (rb.velocity.normalized + new Vector2 (Random.Range (-maxOffset, maxOffset), Random.Range (-maxOffset, maxOffset)));
		}
	}

	void OnCollisionExit2D(Collision2D collision) {
		Rigidbody2D rb = GetComponent<Rigidbody2D> ();
		if (rb != null) {
			rb.velocity = magnitude * (rb.velocity.normalized + new Vector2 (Random.Range (-maxOffset, maxOffset), Random.Range (-maxOffset, maxOffset)));
		}
	}
}
