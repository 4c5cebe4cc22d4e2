/*
 * Keeps a game object alive across scene loads without duplicates. A static id list, shared by all
 * instances, lets the first object with a given id survive and destroys any later copy, such as
 * the one in a reloaded scene. The object is removed again when its own scene reloads, if
 * destroyOnRepeat is set, or when the scene named sceneName loads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class KeepPersistant : MonoBehaviour {

  [Tooltip("Just press inside text field and put a cat on the keyboard")]
  public string uniqueId;
  [Tooltip("Use object hash as unique id")]
  public bool useObjectHash;
  [Tooltip("Destroy current instance of object, next time parent scene is loaded")]
  public bool destroyOnRepeat;
  [Tooltip("Destroy current instance of object, when entering scene with this name")]
  public string sceneName;
  private int parentLevel = -1;
  private static List<string> ids = new List<string>();

  private string glyphs = "abcdefghijklmnopqrstuvwxyz0123456789";

  void Start () {
    if(useObjectHash){
      // The name's hash, as the same object's copy in a reloaded scene has a new instance.
      uniqueId = this.gameObject.name.GetHashCode().ToString();
    }else if(uniqueId.Length == 0){
      // Random id of 0 to 9 characters, since the int Range excludes its max; a count of 0 leaves
      // it empty.
      uniqueId = GetRandom(0, 10);
    }

    // Captured here, before DontDestroyOnLoad moves the object out of its original scene.
    parentLevel = this.gameObject.scene.buildIndex;
    if(ids.Contains(uniqueId)){
      Destroy(this.gameObject);
    }else{
      DontDestroyOnLoad(this.gameObject);
      ids.Add(uniqueId);
    }
  }

  void OnLevelWasLoaded(int level){
    if(destroyOnRepeat && parentLevel == level){ //repeated scene, destroy the persistent object
      Debug.Log("Scene repeated, destroying persisten object");
      // Freeing the id lets a later instance with the same id claim it.
      ids.Remove(uniqueId);
      Destroy(this.gameObject);
    }

    if(SceneManager.GetSceneByName(sceneName).buildIndex.Equals(level)){
      ids.Remove(uniqueId);
      Destroy(this.gameObject);
    }
  }

  string GetRandom(int min, int max){
    string ret = string.Empty;
    int count = UnityEngine.Random.Range(min, max);

    for(int i = 0; i < count; i++){
      ret += glyphs[Random.Range(0, glyphs.Length)];
    }

    return ret;
  }
}
