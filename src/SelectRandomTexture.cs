/*
 * Gives the attached sprite renderer a random sprite from spriteList at start, or logs when there
 * is no renderer.
 */
using UnityEngine;

public class SelectRandomTexture : MonoBehaviour {

	public Sprite[] spriteList;

	void Start () {
		SpriteRenderer renderer = GetComponent<SpriteRenderer> (); 
		if (renderer != null) {
			renderer.sprite = spriteList [Random.Range(0, spriteList.Length)];
		} else {
			Debug.Log ("Sprite renderer null!");
		}
	}
}
