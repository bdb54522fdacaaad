// Plain stand-in for the Unity engine, not the engine: objects, components and coroutines, only
// the members the game's scripts call and what the host needs to run them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name;

        /// <summary>
        /// False when null or destroyed, as in Unity, so a reference left from an unloaded scene
        /// is looked up again.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectOfType(typeof(T)) as T;
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        static IEnumerable<Object> FindObjectsOfType(Type type)
        {
            if (Scene.current == null)
            {
                return Enumerable.Empty<Object>();
            }
            // Only the current scene's components are searched, so looking up GameObject finds
            // nothing here, whereas Unity's search also returns active game objects.
            return Scene.current.components.Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Scene scene;
        bool active = true;

        /// <summary>
        /// A new object here is named "GameObject" by default, while Unity names it "New Game
        /// Object".
        /// </summary>
        public GameObject(string name = "GameObject") : this(name, Scene.current)
        {
        }

        /// <summary>
        /// An object outside any scene, such as an asset returned by Resources.
        /// </summary>
        internal GameObject(string name, Scene scene)
        {
            this.name = name;
            this.scene = scene;
            AddComponent<Transform>();
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Before Scene.Start a new behaviour gets no Awake or OnEnable until the scene starts,
        /// unlike Unity, which calls them during AddComponent on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (scene != null)
            {
                scene.components.Add(component);
                if (component is MonoBehaviour behaviour && scene.started && activeInHierarchy)
                {
                    scene.Awaken(behaviour);
                }
            }
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Inactive children are searched too, unlike Unity's default, which skips components on
        /// inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Activation wakes components that never ran (Awake, then OnEnable) and sends OnEnable to
        /// the others, as Unity does.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            // Deactivating sends nothing here, whereas Unity calls OnDisable on the behaviours
            // that stop being active.
            if (value && scene != null && scene.started && activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in Hierarchy().OfType<MonoBehaviour>().ToArray())
                {
                    if (!behaviour.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    if (behaviour.awoken)
                    {
                        Scene.Send(behaviour, "OnEnable");
                    }
                    else
                    {
                        scene.Awaken(behaviour);
                    }
                }
            }
        }

        IEnumerable<Component> Hierarchy()
        {
            return components.Concat(transform.children.SelectMany(c => c.gameObject.Hierarchy()));
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
            internal set
            {
                owner = value;
                name = value.name;
            }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// There is no enabled flag here, so a behaviour can't be switched off on its own as Unity's
    /// Behaviour.enabled allows.
    /// </summary>
    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            gameObject.scene.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in gameObject.scene.coroutines.Where(c => c.owner == this))
            {
                coroutine.done = true;
            }
        }
    }

    /// <summary>
    /// A running coroutine: resumed by the scene after Update, on the next frame for null and once
    /// the game time has passed for WaitForSeconds.
    /// </summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        int resumeFrame;
        double resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready
        {
            get { return Time.frameCount >= resumeFrame && Time.timeAsDouble >= resumeTime - 1e-6; }
        }

        internal void Advance()
        {
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                done = true;
                owner.gameObject.scene.Report(e);
                return;
            }
            resumeFrame = Time.frameCount + 1;
            // Any other yielded value, a Coroutine included, resumes on the next frame, while
            // Unity waits for a yielded coroutine to finish.
            resumeTime = routine.Current is WaitForSeconds wait ? Time.timeAsDouble + wait.seconds : 0;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
