// Stand-in for the Unity engine: the components and contacts that the scripts use. Nothing is
// drawn, played or simulated: each keeps the state that its callers set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Only callers change this velocity here. In Unity, the physics step changes it each frame
        /// through gravity and contacts.
        /// </summary>
        public Vector2 velocity;
    }

    /// <summary>
    /// Keeps every trigger and bool that was set.
    /// </summary>
    public class Animator : Behaviour
    {
        public HashSet<string> triggers = new HashSet<string>();
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;

        internal override Component CopyTo(GameObject copy)
        {
            Animator animator = (Animator)base.CopyTo(copy);
            animator.triggers = new HashSet<string>(triggers);
            animator.bools = new Dictionary<string, bool>(bools);
            return animator;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Never turns false here, while Unity clears it once the clip ends.
        /// </summary>
        public bool isPlaying;

        /// <summary>
        /// Shows the clip it plays.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("(sound) " + clip.name);
        }
    }

    public class Collider2D : Component
    {
    }

    public class Collision2D
    {
        public Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public int fontSize;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls)
            {
                call();
            }
        }
    }
}
