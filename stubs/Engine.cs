// Stand-in for the Unity engine's player loop and its Time, Input, Debug and SceneManager: the
// host runs each frame with Engine.Frame, sets the buttons, and builds a scene when one is loaded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static string sceneToLoad, activeScene;

        /// <summary>Builds the scene of the given name, as the engine loads it from its scene file.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>Runs one frame: Start and Update, coroutines and invokes, then destroys, then a scene load.</summary>
        public static void Frame (float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Input.NextFrame();
            foreach (var script in scripts.ToArray())
            {
                if (script.destroyed || !script.gameObject.activeInHierarchy) continue;
                if (!script.started)
                {
                    script.started = true;
                    script.Call("Start");
                }
                script.Call("Update");
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && !coroutine.Step()) coroutines.Remove(coroutine);
            }
            DestroyPending();
            if (sceneToLoad != null)
            {
                activeScene = sceneToLoad;
                sceneToLoad = null;
                foreach (var gameObject in objects.Where(o => !o.keep).ToArray()) Kill(gameObject);
                SceneBuilder?.Invoke(activeScene);
                // A script that destroys itself on waking, as a second singleton does, is gone before the frame ends.
                DestroyPending();
            }
        }

        /// <summary>Destroys every object, kept ones too, and lets go of the buttons: the world as the program starts.</summary>
        public static void Reset ()
        {
            foreach (var gameObject in objects.ToArray()) Kill(gameObject);
            toDestroy.Clear();
            sceneToLoad = null;
            Input.NextFrame();
            Input.NextFrame();
            Input.held.Clear();
        }

        /// <summary>Calls Awake on each script whose object has become active in the hierarchy for the first time.</summary>
        internal static void Wake ()
        {
            foreach (var script in scripts.ToArray())
            {
                if (!script.awake && script.gameObject.activeInHierarchy)
                {
                    script.awake = true;
                    script.Call("Awake");
                }
            }
        }

        static void DestroyPending ()
        {
            foreach (var obj in toDestroy.ToArray()) Kill(obj);
            toDestroy.Clear();
        }

        static void Kill (Object obj)
        {
            if (obj.destroyed) return;
            obj.destroyed = true;
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                scripts.Remove(component as MonoBehaviour);
                return;
            }
            var gameObject = (GameObject)obj;
            objects.Remove(gameObject);
            foreach (var child in objects.Where(o => ReferenceEquals(o.transform.parent, gameObject.transform)).ToArray()) Kill(child);
            foreach (var part in gameObject.components.ToArray()) Kill(part);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> releasing = new HashSet<string>(), released = new HashSet<string>();

        public static bool GetButton (string buttonName) => held.Contains(buttonName);

        /// <summary>True during the frame after the button was released.</summary>
        public static bool GetButtonUp (string buttonName) => released.Contains(buttonName);

        /// <summary>The host presses or releases a named button.</summary>
        public static void SetButton (string buttonName, bool down)
        {
            if (down) held.Add(buttonName);
            else if (held.Remove(buttonName)) releasing.Add(buttonName);
        }

        internal static void NextFrame ()
        {
            released.Clear();
            released.UnionWith(releasing);
            releasing.Clear();
        }
    }

    public static class Debug
    {
        public static void Log (object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene (string sceneName) => Engine.sceneToLoad = sceneName;

        public static Scene GetActiveScene () => new Scene { name = Engine.activeScene };
    }
}
