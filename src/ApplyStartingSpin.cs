/*
 * Gives the object's Rigidbody2D, if it has one, an initial angular velocity once at Start.
 */
using UnityEngine;

public class ApplyStartingSpin : MonoBehaviour {
    public float spinVelocity;
    void Start() {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        if (rb != null) {
            rb.angularVelocity = spinVelocity;
        }
    }
}
