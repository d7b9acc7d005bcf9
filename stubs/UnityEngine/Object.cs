// A stand-in for the Unity engine, not Unity's code: the objects and components that src/ uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Unity delays destruction to the end of the frame; this stub destroys at once, so the
        /// object compares equal to null right after the call.
        /// </summary>
        public static void Destroy(Object obj) => PlayerLoop.Destroy(obj);

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).keep = true;

        // As in Unity, a destroyed object compares equal to null.
        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : (object)a == (object)b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; }
        internal bool keep;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        /// <summary>
        /// Unity runs Awake as AddComponent returns on an active object; here Awake waits for the
        /// next PlayerLoop.Frame, after any fields the caller sets.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(o => o.name == name);

        /// <summary>
        /// Unity logs an error when no component has the method; this stub skips it silently.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in components.ToArray())
                PlayerLoop.Send(component, methodName, value);
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component
    {
        public Vector3 position;

        /// <summary>
        /// Turns the position by angle degrees about the axis through point; a zero axis leaves it.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            float length = axis.magnitude;
            if (length == 0f) return;
            Vector3 k = axis / length, v = position - point;
            float rad = angle * (float)Math.PI / 180f, cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad);
            position = point + v * cos + Vector3.Cross(k, v) * sin + k * (Vector3.Dot(k, v) * (1f - cos));
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartRoutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => PlayerLoop.StopRoutine(routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object { }
    public class Texture2D : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        // No audio device here.
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Collision
    {
        public Collision(Transform transform) { this.transform = transform; }
        public Transform transform { get; }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    // Only so that `using Random = UnityEngine.Random;` resolves.
    public static class Random { }
}
