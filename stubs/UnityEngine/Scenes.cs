// Stand-in for UnityEngine.SceneManagement and UnityEngine.Events: loads happen at the frame's end
// (Host.cs); a UnityEvent calls what the host wired to it, as the inspector would.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        internal string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Host.loading = sceneName;
        }

        /// <summary>
        /// The loaded scene of that name, else an invalid one (build index -1).
        /// </summary>
        public static Scene GetSceneByName(string name)
        {
            return Host.scene.name == name ? Host.scene : new Scene { buildIndex = -1 };
        }
    }
}

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        List<Action> calls = new List<Action>();

        public void AddListener(Action call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (Action call in calls) {
                call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}
