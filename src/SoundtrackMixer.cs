/*
 * Keeps this object's AudioSource playing: whenever it stops, a random clip from mix is chosen and
 * started.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundtrackMixer : MonoBehaviour {
	public AudioClip[] mix;

	// Update is called once per frame
	void Update () {
		AudioSource source = GetComponent<AudioSource>();
		if (!source.isPlaying) {
			Random.InitState(System.DateTime.Now.Millisecond);
			source.clip = mix[Random.Range(0, mix.Length)];
			source.Play();
		}
	}
}
