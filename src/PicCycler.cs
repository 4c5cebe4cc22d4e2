/*
 * Shows imgs textures on the Image's renderer, advancing per NextPic call and wrapping to the
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class PicCycler : MonoBehaviour {
  public Texture[] imgs;
  private int i = 0;

  void Start () {
    GetComponent<Image>().canvasRenderer.SetTexture(imgs[i]);
  }

  public void NextPic(){
    i = (i == imgs.Length - 1) ? 0 : i + 1;
    GetComponent<Image>().canvasRenderer.SetTexture(imgs[i]);
  }
}
