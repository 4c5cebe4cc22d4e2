/*
 * Restarts the target animator's "Shield" state from its beginning on every 2D collision.
 */
using UnityEngine;

public class PlayAnimationOnCollision : MonoBehaviour {

  public Animator targetAnimator;

	// Use this for initialization
	void Start () {

	}

  void OnCollisionEnter2D(Collision2D collision){
    targetAnimator.Play("Shield", -1, 0f);
  }
}
