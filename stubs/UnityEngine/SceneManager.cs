// Stands in for Unity's UnityEngine.SceneManagement.SceneManager; it also holds the loaded scene's objects
// and does the end of each frame's work on them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Not Unity's: in place of scene files, the start registers a builder for each scene by name.
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();

        internal static List<Transform> roots = new List<Transform>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static bool building;
        static string toLoad;

        // Completes at the end of the frame, as in Unity.
        public static void LoadScene(string sceneName)
        {
            toLoad = sceneName;
        }

        internal static void EndOfFrame()
        {
            foreach (Object obj in toDestroy)
            {
                if (obj is GameObject gameObject)
                {
                    gameObject.transform.Siblings.Remove(gameObject.transform);
                }
                Forget(obj);
            }
            toDestroy.Clear();
            if (toLoad == null)
            {
                return;
            }
            roots.ForEach(root => Forget(root.gameObject));
            roots.Clear();
            building = true;
            builders[toLoad]();
            building = false;
            toLoad = null;
            roots.ToList().ForEach(root => root.gameObject.Enable());
        }

        // Marks an object, and all that a GameObject holds, as destroyed.
        static void Forget(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                gameObject.transform.destroyed = true;
                gameObject.components.ForEach(Forget);
                gameObject.transform.children.ForEach(child => Forget(child.gameObject));
            }
        }

        // The scene's objects, or one object's hierarchy, parents before children.
        internal static List<GameObject> Hierarchy(Transform top = null)
        {
            var all = new List<GameObject>();
            void Walk(Transform transform)
            {
                all.Add(transform.gameObject);
                transform.children.ForEach(Walk);
            }
            (top is null ? roots : new List<Transform> { top }).ForEach(Walk);
            return all;
        }

        internal static List<T> Active<T>(Transform top = null)
        {
            return Hierarchy(top).Where(gameObject => gameObject.activeInHierarchy).SelectMany(gameObject => gameObject.components.OfType<T>()).ToList();
        }
    }
}
