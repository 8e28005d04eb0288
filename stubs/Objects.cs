// Stand-in for the Unity engine's objects (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, Coroutine, WaitForSeconds): no engine runs here, so these hold the
// scene's objects and run the scripts' lifecycle as the engine does, driven by Engine.Frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy (Object obj) => Engine.toDestroy.Add(obj);

        public static void DontDestroyOnLoad (Object target) => ((target as Component)?.gameObject ?? (GameObject)target).keep = true;

        /// <summary>Objects active in the hierarchy and their components, in the order they were made.</summary>
        public static T[] FindObjectsOfType<T> () where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.Prepend<Object>(o)).OfType<T>().ToArray();

        // As in the engine, a destroyed object compares equal to null.
        static bool Gone (Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator == (Object a, Object b) => Gone(a) ? Gone(b) : ReferenceEquals(a, b);
        public static bool operator != (Object a, Object b) => !(a == b);
        public override bool Equals (object other) => base.Equals(other);
        public override int GetHashCode () => base.GetHashCode();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;

        public GameObject (string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive (bool value)
        {
            active = value;
            Engine.Wake();
        }

        public T AddComponent<T> () where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour script) Engine.scripts.Add(script);
            Engine.Wake();
            return component;
        }

        public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T> () => components.OfType<T>().ToArray();

        public static GameObject Find (string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T> () => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public Coroutine StartCoroutine (IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            // The routine runs at once up to its first yield.
            if (coroutine.Step()) Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopAllCoroutines () => Engine.coroutines.RemoveAll(c => c.owner == this);

        public void InvokeRepeating (string methodName, float time, float repeatRate) => StartCoroutine(Repeat(methodName, time, repeatRate));

        IEnumerator Repeat (string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Call(methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }

        /// <summary>Calls a script's own method, private ones too; an exception is logged, as the engine does.</summary>
        internal void Call (string methodName)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes);
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;
        public Vector3 forward => rotation * Vector3.forward;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        float wait;

        /// <summary>Resumes the routine once what it waits on is over; false once it has ended or its object is inactive.</summary>
        internal bool Step ()
        {
            if (!owner.gameObject.activeInHierarchy) return false;
            if (routine.Current is WWW www && !www.isDone || (wait -= Time.deltaTime) > 0) return true;
            if (!routine.MoveNext()) return false;
            wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds (float seconds) => this.seconds = seconds;
    }
}
