/*
 * Keeps one Data record per save name as JSON in a file under the app's persistent data path, and
 * can also upload its score to a Firebase Realtime Database node. Start sets the editor's database
 * URL, then loads the file, using a new Data when loading fails. Save writes the file and, if
 * asked, starts a background thread that uploads the score. Load reads the file and also tries the
 * upload. The first upload gets a push key, which is kept in scoreID so later uploads overwrite
 * the same child. Quitting saves without uploading.
 */
using System.IO;
using UnityEngine;
using System;

using Firebase;
using Firebase.Unity.Editor;
using Firebase.Database;
using System.Threading;

public class GlobalData : MonoBehaviour {
    public string saveName;

    [SerializeField] private Data _data;
    public int j = 0;
    private bool ood = false;

    private void Start(){
      FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://game-database.example/");
      // Load returns false when the file can't be opened or the JSON is rejected, so a new empty
      // Data takes its place.
      if(!Load()){
        Debug.Log("Data file not available yet");
        _data = new Data();
      }

      Debug.Log("Cash: " + _data.multipleOfLevel);
    }

    public bool Save(bool tryDatabase){
      // File.Create truncates an existing file, so each save fully replaces the previous JSON.
      FileStream fs = File.Create(Application.persistentDataPath + "/" + saveName + ".ixvorio");
      if(fs == null || !fs.CanWrite){
        Debug.Log("Problem writing data");
        return false;
      }

      StreamWriter sw = new StreamWriter(fs);
      sw.Write(JsonUtility.ToJson(_data));
      // Closing the writer flushes it and closes the underlying file stream.
      sw.Close();

      if(tryDatabase){
        AttemptToSaveScore();
      }

      return true;
    }

    public bool Load(){
      try{
        FileStream fs = File.OpenRead(Application.persistentDataPath + "/" + saveName + ".ixvorio");
        if(fs.CanRead){
          StreamReader sr = new StreamReader(fs);
          string json = sr.ReadToEnd();
          sr.Close();
          _data = JsonUtility.FromJson<Data>(json);
          Debug.Log("Loaded score");
        }

        // Runs after each read that throws no handled exception, so the loaded score is uploaded
        // at start whenever the device is online.
        AttemptToSaveScore();
      }catch(IOException e){
        Debug.Log(e.StackTrace);
        return false;
      }catch(ArgumentException e){
        Debug.Log(e.StackTrace);
        return false;
      }
      return true;
    }
    
    public bool AttemptToSaveScore(){
      if(Application.internetReachability.Equals(NetworkReachability.NotReachable)){
        Debug.Log("Not saving data, no internet");
        return false;
      }

      // True only means the thread was started, not that the database write finished.
      new Thread(new ThreadStart(SaveScore)).Start();

      return true;
    }

     private void SaveScore(){
      DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference.Database.GetReference("SpaceBallsWars").Child("Highscores");

      //if there is no highscore yet, generate new push id, if there is, just overwrite the id, to the same folder
      Debug.Log("Score ID empty: " + (_data.scoreID.Length == 0));
      // An empty scoreID calls Push for a new unique child key; otherwise the stored key is
      // reused.
      DatabaseReference targetReference = _data.scoreID.Length == 0 ? reference.Push() : reference.Child(_data.scoreID);
      targetReference.SetValueAsync(_data.score);

      // The key is written to _data only in memory and reaches the file only on a later Save.
      _data.scoreID = targetReference.Key;

      Debug.Log("Score ID empty after database saved: " + (_data.scoreID.Length == 0));
    }

    private void OnApplicationQuit(){
      Save(false);
    }

    public Data data{
      get{ return _data; }
    }
}

[Serializable]
public class Data{
  public int multipleOfLevel;
  public int score;
  public string scoreID = string.Empty;
}

public class HighScore{
  public string uId;
  public int score;


  public HighScore(string uId, int score){
    this.uId = uId;
    this.score = score;
  }
}
