/*
 * Plays the clip paired by index with the colliding object's layer, then ignores collisions for
 * delay seconds.
 */
using UnityEngine;

public class PlayAudioCollisionLayer : MonoBehaviour {

  public string[] layerName;
  public AudioClip[] layerClips;
  public float delay;
  private float timer = -1f;

  void OnCollisionEnter2D(Collision2D collision){
    // The timer starts at -1, so the first collision can always play.
    if(timer < 0f){
      for(int i = 0; i < layerName.Length; i++){
        if(collision.gameObject.layer.Equals(LayerMask.NameToLayer(layerName[i]))){
          GetComponent<AudioSource>().clip = layerClips[i];
          GetComponent<AudioSource>().Play();
          timer = delay;
        }
      }
    }
  }

  void Update(){
    timer -= Time.deltaTime;
  }
}
