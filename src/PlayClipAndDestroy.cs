/*
 * Plays the audio source, then destroys the object once playback stops.
 */
using UnityEngine;

public class PlayClipAndDestroy : MonoBehaviour {
  public AudioSource aus;
  void Start () {
    aus.Play();
  }

  void Update () {
    if(!aus.isPlaying){
      Destroy(this.gameObject);
    }
  }
}
