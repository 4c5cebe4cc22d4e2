/*
 * Spawns prefab copies at Start, with the count and speed scaled by the saved Level preference.
 * With no Level saved, it stores 0 and spawns one unscaled copy.
 */
using UnityEngine;

public class SpawnFromPrefab : MonoBehaviour {

	public GameObject prefab;

	public Bounds bounds;

	[Tooltip("Double number of meteors every n levels")]
	public float[] speedMultiplyPerLevel;

	[Tooltip("Repeats after end of array")]
	public int[] numMeteorsPerLevel;

	public int stopIncreasingSpeedAt = 21;

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.HasKey("Level")) {
			int lvl = PlayerPrefs.GetInt("Level");
			int num = numMeteorsPerLevel[lvl % numMeteorsPerLevel.Length];
			num = num > 0 ? num : 1;
			float multiplyMagnitude = 1f;
			// The multiplier compounds once per level, up to stopIncreasingSpeedAt. With
			// speedMultiplyPerLevel {0.1} and level 2, it is 1.1 × 1.1 = 1.21.
			for (int t = 0; t < (lvl < stopIncreasingSpeedAt ? lvl : stopIncreasingSpeedAt); t++) {
				multiplyMagnitude += multiplyMagnitude * speedMultiplyPerLevel[t % speedMultiplyPerLevel.Length];
			}

			for (int i = 0; i < num; i++) {
				SummonOne(multiplyMagnitude);
			}
		} else {
			PlayerPrefs.SetInt("Level", 0);
			SummonOne(1f);
		}
	}

	void SummonOne (float multiplyMagnitude) {
		GameObject go = Instantiate(prefab);
		// Places the copy at a random point within half the bounds width and height around the
		// origin, with z at 0.
		go.transform.position = new Vector3(Random.Range(-bounds.width / 2f, bounds.width / 2f), Random.Range(-bounds.height / 2f, bounds.height / 2f));
		RetainConstantInertia att = go.GetComponent<RetainConstantInertia>();
		att.magnitude *= multiplyMagnitude;
	}
}
