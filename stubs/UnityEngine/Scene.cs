// Plain stand-in for the Unity engine, not the engine: the scene and its frame loop, driven by the
// host (example/ and the tests) in place of the Unity player.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Objects made while a scene is current belong to it. Start sends Awake and OnEnable to the
    /// whole scene; each Step then runs one frame in Unity's order: Start for components that have
    /// not started (in creation order), trigger entry, Update, coroutines, tweens, LateUpdate.
    /// Exceptions in messages are logged and the frame goes on, as in Unity.
    /// </summary>
    public sealed class Scene
    {
        public static Scene current;

        public readonly float frameTime;
        public readonly List<Exception> exceptions = new List<Exception>();
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal bool started;
        readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Unloads the current scene, resets the clock and input, and makes this one current.
        /// </summary>
        public Scene(float frameTime = 0.02f)
        {
            current?.Unload();
            current = this;
            this.frameTime = frameTime;
            Time.Reset(frameTime);
            Input.Clear();
            Application.quitCalled = false;
        }

        IEnumerable<MonoBehaviour> Behaviours
        {
            get { return components.OfType<MonoBehaviour>().ToArray(); }
        }

        public void Start()
        {
            started = true;
            foreach (MonoBehaviour behaviour in Behaviours)
            {
                if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy)
                {
                    Awaken(behaviour);
                }
            }
        }

        public void Step()
        {
            Time.frameCount++;
            Time.timeAsDouble += Math.Round(frameTime, 6);
            foreach (MonoBehaviour behaviour in Behaviours)
            {
                if (behaviour.awoken && !behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            SendTriggers();
            SendToStarted("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.done = true;
                }
                if (!coroutine.done && coroutine.Ready)
                {
                    coroutine.Advance();
                }
            }
            coroutines.RemoveAll(c => c.done);
            DG.Tweening.DOTween.Update(frameTime);
            SendToStarted("LateUpdate");
            Input.Clear();
        }

        public void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / frameTime);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        /// <summary>
        /// The application goes to the background (true) or comes back (false).
        /// </summary>
        public void Pause(bool paused)
        {
            foreach (MonoBehaviour behaviour in Behaviours.Where(b => b.awoken && b.gameObject.activeInHierarchy))
            {
                Send(behaviour, "OnApplicationPause", paused);
            }
        }

        /// <summary>
        /// Every object of the scene is destroyed and then compares false.
        /// </summary>
        public void Unload()
        {
            foreach (Component component in components)
            {
                component.destroyed = true;
                component.gameObject.destroyed = true;
            }
            coroutines.Clear();
            DG.Tweening.DOTween.Clear();
            if (current == this)
            {
                current = null;
            }
        }

        internal void Awaken(MonoBehaviour behaviour)
        {
            behaviour.awoken = true;
            Send(behaviour, "Awake");
            Send(behaviour, "OnEnable");
        }

        internal void Report(Exception e)
        {
            exceptions.Add(e);
            Console.Error.WriteLine(e);
        }

        void SendToStarted(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours)
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, message);
                }
            }
        }

        /// <summary>
        /// A non-trigger collider whose object's position comes inside an active trigger's bounds
        /// sends OnTriggerEnter to both objects.
        /// </summary>
        void SendTriggers()
        {
            Collider[] colliders = components.OfType<Collider>().Where(c => c.gameObject.activeInHierarchy).ToArray();
            touching.RemoveWhere(pair => !pair.Item1.gameObject.activeInHierarchy || !pair.Item2.gameObject.activeInHierarchy);
            foreach (Collider body in colliders.Where(c => !c.isTrigger))
            {
                foreach (Collider trigger in colliders.Where(c => c.isTrigger))
                {
                    if (!trigger.bounds.Contains(body.transform.position))
                    {
                        touching.Remove((body, trigger));
                    }
                    else if (touching.Add((body, trigger)))
                    {
                        SendToObject(body.gameObject, "OnTriggerEnter", trigger);
                        SendToObject(trigger.gameObject, "OnTriggerEnter", body);
                    }
                }
            }
        }

        void SendToObject(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToArray())
            {
                Send(behaviour, message, argument);
            }
        }

        /// <summary>
        /// Calls the message method, public or private, declared on the component's class or a
        /// base class of ours; a class without it is skipped.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == arguments.Length);
                }
                messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, arguments);
            }
            catch (TargetInvocationException e)
            {
                behaviour.gameObject.scene.Report(e.InnerException);
            }
        }
    }
}
