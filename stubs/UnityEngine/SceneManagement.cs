// Stand-in for Unity's scene loading. Scene files are not written: the host registers a builder
// per build index. A load takes effect at the end of the frame: every root object not kept by
// DontDestroyOnLoad is destroyed, the builder runs, then sceneLoaded is raised.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> s_Builders = new List<KeyValuePair<string, Action>>();
        static Scene s_Active = new Scene { buildIndex = -1 };
        static int? s_Pending;
        static AsyncOperation s_PendingOperation;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The host's scene list: the builder of the next build index.</summary>
        public static void AddScene(string name, Action builder) { s_Builders.Add(new KeyValuePair<string, Action>(name, builder)); }

        public static Scene GetActiveScene() { return s_Active; }

        public static void LoadScene(int sceneBuildIndex) { s_Pending = sceneBuildIndex; }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { LoadScene(IndexOf(sceneName)); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName, mode);
            return s_PendingOperation = new AsyncOperation();
        }

        static int IndexOf(string name)
        {
            int index = s_Builders.FindIndex(b => b.Key == name);
            if (index < 0) throw new ArgumentException("Scene '" + name + "' is not in the build");
            return index;
        }

        internal static void ProcessPendingLoad()
        {
            if (s_Pending == null) return;
            int index = s_Pending.Value;
            s_Pending = null;
            foreach (var root in Engine.Roots().Where(r => !r.m_DontDestroy)) Engine.DestroyNow(root);
            s_Active = new Scene { buildIndex = index, name = s_Builders[index].Key };
            s_Builders[index].Value();
            if (s_PendingOperation != null) s_PendingOperation.isDone = true;
            s_PendingOperation = null;
            sceneLoaded?.Invoke(s_Active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            s_Builders.Clear();
            sceneLoaded = null;
            s_Pending = null;
            s_Active = new Scene { buildIndex = -1 };
        }
    }
}
