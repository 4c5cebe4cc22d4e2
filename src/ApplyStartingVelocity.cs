/*
 * Sets the Rigidbody2D's initial velocity at Start, either the fixed vel or a random direction
 * scaled to randomMagnitude.
 */
using UnityEngine;

public class ApplyStartingVelocity : MonoBehaviour {
    public Vector2 vel;
    public bool randomize;
    public float randomMagnitude;

	// Use this for initialization
	void Start () {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        if (rb != null) {
            if (randomize)
            {
                float angle = Random.Range(0.0f, 360.0f);
                // Cos and Sin of one angle form a unit vector, so the speed always equals
                // randomMagnitude.
                rb.velocity = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * randomMagnitude;
            }
            else
            {
                rb.velocity = vel;
            }
        }
	}
}
