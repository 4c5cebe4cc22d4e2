/*
 * Tracks which of the listed layer names this object currently touches, adding a name on collision
 * enter and removing it on exit.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarkAsTouchedByLayer : MonoBehaviour {

  public string[] byLayer;

  List<string> _touched = new List<string>();

  void OnCollisionEnter2D(Collision2D collision){
    foreach(string s in byLayer){
      if(collision.gameObject.layer.Equals(LayerMask.NameToLayer(s))){
        // Each contact adds an entry, and each exit removes one, so the list holds one entry per
        // contact.
        _touched.Add(s);
      }
    }
  }

  void OnCollisionExit2D(Collision2D collision){
    string layer = LayerMask.LayerToName(collision.gameObject.layer);
    if(_touched.Contains(layer)){
      _touched.Remove(layer);
    }
  }

  public List<string> touched{
    get{ return _touched; }
  }
}
