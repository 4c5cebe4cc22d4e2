using UnityEngine;

public class SetTimescaleOnStart : MonoBehaviour
{
    [Tooltip("Set timescale to")]
    public float to;
    // Use this for initialization
    void Start()
    {
        // Applies to the whole game: 0 freezes scaled time and 1 runs it normally.
        Time.timeScale = to;
    }
}
