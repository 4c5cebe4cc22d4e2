/*
 * Button that flips a PlayerPrefs flag, stored as the key's presence, and shows tex2 while the
 * flag is set and tex1 otherwise. Start reads the saved state so the image matches it when the
 * scene opens, and isSet exposes the cached state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonToggleImage : MonoBehaviour {
    [Tooltip("Tex1 appears when button not set")]
    public Sprite tex1;
    [Tooltip("Tex1 appears when button not set")]
    public Sprite tex2;

    public string saveToPref;
    
    bool _isSet;

    public void Start()
    {
        _isSet = PlayerPrefs.HasKey(saveToPref);
        RefreshImage();
    }

    public void Toggle()
    {
        if (_isSet) {
            PlayerPrefs.DeleteKey(saveToPref);
            _isSet = false;
        }
        else {
            PlayerPrefs.SetInt(saveToPref, 0);
            _isSet = true;
        }
        RefreshImage();
    }

    void RefreshImage()
    {
        if (_isSet)
        {
            GetComponent<Image>().sprite = tex2;
        } else
        {
            GetComponent<Image>().sprite = tex1;
        }
    }

    public bool isSet
    {
        get
        {
            return _isSet;
        }
    }
}
