// Stand-in for Unity's Application, PlayerPrefs (kept in memory), Debug (the player's log, written
// to standard error), JsonUtility and LayerMask.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>
        /// Set by the host.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath;

        /// <summary>
        /// There is no browser here: the address goes to the log.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static bool HasKey(string key)
        {
            return prefs.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            prefs.Remove(key);
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }

        /// <summary>
        /// 0 when the key is missing or holds no int.
        /// </summary>
        public static int GetInt(string key)
        {
            return prefs.TryGetValue(key, out object value) && value is int i ? i : 0;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            prefs[key] = value;
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }
    }

    /// <summary>
    /// The fields Unity serializes: public ones and [SerializeField] ones.
    /// </summary>
    public static class JsonUtility
    {
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(Object.SerializedFields(obj.GetType()).ToDictionary(f => f.Name, f => f.GetValue(obj)), options);
        }

        /// <summary>
        /// Malformed JSON throws ArgumentException, as in Unity.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            object obj = Activator.CreateInstance(typeof(T));
            try {
                using (JsonDocument doc = JsonDocument.Parse(json)) {
                    foreach (FieldInfo f in Object.SerializedFields(typeof(T))) {
                        if (doc.RootElement.TryGetProperty(f.Name, out JsonElement value)) {
                            f.SetValue(obj, value.Deserialize(f.FieldType, options));
                        }
                    }
                }
            } catch (Exception e) when (e is JsonException || e is InvalidOperationException) {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            return (T)obj;
        }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Unity's built-in layers; any other name takes the next free layer the first time it is
        /// asked for.
        /// </summary>
        static List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };

        public static int NameToLayer(string layerName)
        {
            if (!names.Contains(layerName)) {
                names.Add(layerName);
            }
            return names.IndexOf(layerName);
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < names.Count ? names[layer] ?? "" : "";
        }
    }
}
