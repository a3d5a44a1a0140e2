// Stand-in for the Unity engine: the host's part, which loads a scene built in code, runs its
// frames and delivers input and physics contacts that the host names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int resumeFrame;
        }

        /// <summary>
        /// Every object in the scene, children included; prefabs are kept out.
        /// </summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static bool loaded;

        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            loaded = false;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Input.Press(new KeyCode[0]);
            Input.Press(new KeyCode[0]);
            Input.mousePosition = new Vector3(0, 0, 0);
        }

        /// <summary>
        /// Sets fields by name, as a scene load does, [SerializeField] private ones included:
        /// Set(target, "field", value, "other", value2).
        /// </summary>
        public static void Set(object target, params object[] namesAndValues)
        {
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                target.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .SetValue(target, namesAndValues[i + 1]);
            }
        }

        /// <summary>
        /// Takes an object and its children out of the scene, to be copied by Instantiate.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            Remove(go);
            return go;
        }

        /// <summary>
        /// The scene's fields are set: Awake runs on each active script.
        /// </summary>
        public static void Load()
        {
            loaded = true;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList())
            {
                Wake(go);
            }
        }

        /// <summary>
        /// One frame, whatever Time.timeScale is, with these keys held.
        /// </summary>
        public static void Frame(IEnumerable<KeyCode> keys)
        {
            Input.Press(keys);
            Begin();
            foreach (MonoBehaviour behaviour in Running())
            {
                Call(behaviour, "Update", null);
            }
            foreach (Routine routine in routines.Where(r => r.resumeFrame <= Time.frameCount).ToList())
            {
                Step(routine);
            }
            foreach (GameObject go in doomed)
            {
                go.transform.SetParent(null);
                Remove(go);
            }
            doomed.Clear();
            Time.frameCount++;
        }

        public static void Collide(GameObject a, GameObject b)
        {
            Send(a, "OnCollisionEnter2D", new Collision2D(b));
            Send(b, "OnCollisionEnter2D", new Collision2D(a));
        }

        /// <summary>
        /// other enters, stays in or leaves trigger's collider: message is OnTriggerEnter2D,
        /// OnTriggerStay2D or OnTriggerExit2D.
        /// </summary>
        public static void Trigger(string message, GameObject trigger, GameObject other)
        {
            Send(trigger, message, new Collider2D { gameObject = other });
        }

        internal static void Wake(GameObject go)
        {
            if (!loaded || !go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake", null);
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Step(new Routine { owner = owner, body = body });
        }

        /// <summary>
        /// Runs a coroutine to its next yield; it resumes the next frame, or once the frames of a
        /// WaitForSecondsRealtime have passed.
        /// </summary>
        private static void Step(Routine routine)
        {
            routines.Remove(routine);
            if (objects.Contains(routine.owner.gameObject) && routine.body.MoveNext())
            {
                WaitForSecondsRealtime wait = routine.body.Current as WaitForSecondsRealtime;
                routine.resumeFrame = wait != null ? wait.untilFrame : Time.frameCount + 1;
                routines.Add(routine);
            }
        }

        /// <summary>
        /// Start runs before a script's first Update or contact.
        /// </summary>
        private static void Begin()
        {
            foreach (MonoBehaviour behaviour in Running().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start", null);
            }
        }

        private static List<MonoBehaviour> Running()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        private static void Send(GameObject go, string message, object argument)
        {
            Begin();
            foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
            {
                Call(behaviour, message, argument);
            }
        }

        /// <summary>
        /// Messages are found by name, private ones included; a script's exception is printed and
        /// the frame goes on, as in the engine.
        /// </summary>
        private static void Call(MonoBehaviour behaviour, string message, object argument)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, argument == null ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        private static void Remove(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                Remove(child.gameObject);
            }
        }
    }
}
