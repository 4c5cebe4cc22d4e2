/*
 * Picks random indexes using weights that start even and shrink by the decrement factor each time
 * an index is picked. Restart evens them again, and probabilityTable returns the live array.
 */
using UnityEngine;

public class WeightedProbability
{
    private const int iterLimit = 4;

    private float[] _prob;
    private float _dF;

    public WeightedProbability(int lengthOfArray, float decrementFactor)
	{
        _prob = new float[lengthOfArray];
        Restart();
        _dF = decrementFactor;
    }

    public int GetRandomIndex() {
        float rand = Random.value;
        float accu = 0;

        // The running sum keeps growing across up to four passes, so a draw above the shrunken
        // total can still land. -1 comes only when the draw is at least four times the total.
        for (int iterCount = iterLimit; iterCount > 0; iterCount--) {
            for (int i = 0; i < _prob.Length; i++) {
                accu += _prob[i];

                if (rand < accu) {
                    _prob[i] *= _dF;
                    return i;
                }
            }
        }
        return -1;
    }

    public void Restart() {
        //Distribute Probability Evenly
        for (int i = 0; i < _prob.Length; i++) {
            _prob[i] = 1f / _prob.Length;
        }
    }

    public float[] probabilityTable { get { return _prob; } }
}
