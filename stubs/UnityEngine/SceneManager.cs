// Plain stand-in for the Unity engine: scenes, built by code that the player registers, and their loading.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal Action work;
        internal int frame;
        public event Action<AsyncOperation> completed;

        internal void Finish()
        {
            work();
            completed?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Additive
    }

    public class Scene
    {
        public string name;
        internal readonly List<GameObject> objects = new List<GameObject>();

        public GameObject[] GetRootGameObjects() => objects.Where(g => g.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Scene> loaded = new List<Scene>();
        static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static Scene building;

        // For the player: the code that builds a scene's objects, under the scene's name.
        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        public static int sceneCount => loaded.Count;
        public static Scene GetSceneAt(int index) => loaded[index];

        /// <summary>
        /// The scene is built before this returns, unlike Unity, where LoadScene finishes in the
        /// next frame; the mode is ignored.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!builders.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not registered");
                return;
            }
            Scene outer = building;
            building = new Scene { name = sceneName };
            loaded.Add(building);
            build();
            building = outer;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Later(() => LoadScene(sceneName, mode));

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Scene scene = loaded.FirstOrDefault(s => s.name == sceneName);
            return Later(() =>
            {
                if (scene != null && loaded.Remove(scene))
                    foreach (GameObject g in scene.objects.ToList())
                        PlayerLoop.Remove(g);
            });
        }

        static AsyncOperation Later(Action work)
        {
            var operation = new AsyncOperation { work = work, frame = Time.frameCount };
            operations.Add(operation);
            return operation;
        }

        // The operations asked for before this frame are done, and their completed handlers called.
        internal static void Finish()
        {
            // An operation asked for during or after frame n finishes at the end of frame n + 1,
            // however much it loads, whereas Unity can take several frames.
            foreach (AsyncOperation operation in operations.Where(o => o.frame < Time.frameCount).ToList())
            {
                operations.Remove(operation);
                operation.Finish();
            }
        }

        // New objects belong to the scene being built, else to the first scene.
        internal static Scene Owner() => building ?? loaded[0];

        internal static List<GameObject> Objects() => loaded.SelectMany(s => s.objects).ToList();

        internal static void Clear()
        {
            builders.Clear();
            loaded.Clear();
            operations.Clear();
            building = null;
        }
    }
}
