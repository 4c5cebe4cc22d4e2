/*
 * Each frame, sets a Text's content from the network state. Offline shows to. Online shows relapse
 * once the text differs from its start value and relapse is non-empty; otherwise it shows the
 * start text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeTextIfNoNet : MonoBehaviour {
    public string to, relapse;
    string startText, previous;

    void Start()
    {
        startText = GetComponent<Text>().text;
    }

    void Update()
    {
        string curText = GetComponent<Text>().text;
        if (!curText.Equals(previous))
        {
            if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
            {
                GetComponent<Text>().text = to;
            } else if (!curText.Equals(startText) && relapse.Length > 0) {
                GetComponent<Text>().text = relapse;
            } else
            {
                GetComponent<Text>().text = startText;
            }
        }
    }
}
