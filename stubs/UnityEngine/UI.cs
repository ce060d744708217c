// Stand-in of the Unity engine (not the engine): the UI and event types that the game's scripts use.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        public readonly UnityEvent onClick = new UnityEvent();
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static readonly List<string> names = new List<string>();
        private static readonly List<System.Action> builders = new List<System.Action>();
        private static int active = -1;

        public static int sceneCountInBuildSettings { get { return names.Count; } }

        /// <summary>
        /// Set by the host: adds a scene to the end of the build list, with what builds it in code
        /// when it loads, as the engine would from its scene file.
        /// </summary>
        public static void AddToBuild(string name, System.Action build)
        {
            names.Add(name);
            builders.Add(build);
        }

        internal static void Clear()
        {
            names.Clear();
            builders.Clear();
            active = -1;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = active < 0 ? string.Empty : names[active], buildIndex = active };
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(names.IndexOf(sceneName));
        }

        /// <summary>
        /// The scene loads at the start of the next frame.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.Post(() =>
            {
                active = sceneBuildIndex;
                Engine.Load(builders[sceneBuildIndex], sceneBuildIndex);
                operation.isDone = true;
            });
            return operation;
        }
    }
}
