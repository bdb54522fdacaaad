// Plain stand-in for the Unity engine, not the engine: the camera's rays, box colliders with
// raycasts and trigger entry, touch and key input set by the host, particles and animator values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            // The first active camera is returned, whereas Unity returns the enabled camera tagged
            // MainCamera.
            get { return FindObjectOfType<Camera>(); }
        }

        /// <summary>
        /// A perspective ray through the screen point, the screen's centre on the camera's forward.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (position.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height;
            float y = (position.y / Screen.height * 2 - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public bool Contains(Vector3 point)
        {
            Vector3 d = point - center;
            return Math.Abs(d.x) <= size.x / 2 && Math.Abs(d.y) <= size.y / 2 && Math.Abs(d.z) <= size.z / 2;
        }

        /// <summary>
        /// Slab test: the distance along the ray to where it enters the box, if it does.
        /// </summary>
        public bool IntersectRay(Ray ray, out float distance)
        {
            float near = 0, far = float.MaxValue;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 };
            float[] max = { center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(direction[i]) < 1e-9f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i])
                    {
                        distance = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        public abstract Bounds bounds { get; }
    }

    /// <summary>
    /// Axis-aligned around the object's position plus center.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            // The object's rotation and scale are ignored here, unlike Unity, whose bounds enclose
            // the rotated and scaled box.
            get { return new Bounds(transform.position + center, size); }
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest active collider the ray enters.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider.bounds.IntersectRay(ray, out float distance) && distance < hit.distance)
                {
                    hit = new RaycastHit { collider = collider, distance = distance };
                }
            }
            return hit.collider != null;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        Escape
    }

    /// <summary>
    /// The host sets the touches and keys of the next frame; they are cleared after it.
    /// </summary>
    public static class Input
    {
        static Touch[] touches = new Touch[0];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static void SetTouches(params Touch[] frameTouches)
        {
            touches = frameTouches;
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        internal static void Clear()
        {
            touches = new Touch[0];
            keysDown.Clear();
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Empty here, so no particles are emitted.
        /// </summary>
        public void Play()
        {
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            // Any name is stored and read back here, whereas Unity warns and changes nothing for a
            // parameter the controller doesn't define.
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }
}
