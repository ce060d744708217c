// Stand-in of the Unity engine, which can't be had here (not the engine): its objects and components,
// with only the members that the game's scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal virtual bool IsDead { get { return false; } }

        private static bool Dead(Object o)
        {
            return ReferenceEquals(o, null) || o.IsDead;
        }

        // As in the engine, a destroyed object equals null and is false.
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(b, null)) return Dead(a);
            if (ReferenceEquals(a, null)) return Dead(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !Dead(o);
        }

        /// <summary>
        /// Destroys a game object and its children at once, after their OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Only game objects can be destroyed here: a component passed in fails the cast and
            // throws, unlike Unity, which removes just that component.
            GameObject go = (GameObject)obj;
            if (go.destroyed) return;
            foreach (GameObject child in Engine.objects.Where(o => o.transform.parent == go.transform).ToList())
                Destroy(child);
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
                Engine.Send(b, "OnDestroy");
            go.destroyed = true;
            Engine.objects.Remove(go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        internal override bool IsDead { get { return destroyed; } }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool IsUnder(GameObject ancestor)
        {
            return this == ancestor || (transform.parent != null && transform.parent.gameObject.IsUnder(ancestor));
        }

        /// <summary>
        /// Activating wakes and enables the behaviours that it brings into the active hierarchy.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            // Deactivating sends no OnDisable in this stub, unlike Unity, which calls OnDisable on
            // each enabled behaviour that leaves the active hierarchy.
            activeSelf = value;
            if (value && Engine.loading == null)
            {
                foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy && o.IsUnder(this)).ToList())
                    foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
                        Engine.Enable(b);
            }
        }

        /// <summary>
        /// While a scene is built, Awake waits for the whole scene, as when the engine loads a scene file.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                if (Engine.loading != null) Engine.loading.Add(b);
                else if (activeInHierarchy) Engine.Enable(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws.
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        public void SendMessage(string methodName, object value)
        {
            // A message that no behaviour receives is dropped silently here, unlike Unity, whose
            // default SendMessage logs an error when nothing receives it.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                Engine.Send(b, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        internal override bool IsDead { get { return gameObject.destroyed; } }

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs the routine up to its first yield; the engine resumes it each frame when its wait is over.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            // This stops every coroutine made from that enumerator, whichever behaviour started
            // it, unlike Unity, which stops it only on the behaviour it is called on.
            foreach (Coroutine c in Engine.coroutines.Where(c => c.routine == routine))
                c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == this))
                c.done = true;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Transform parent;

        public Vector3 eulerAngles
        {
            get { return new Vector3(0f, 0f, Quaternion.Repeat360(rotation.angle)); }
        }

        /// <summary>
        /// Turns about z only: the game is flat.
        /// </summary>
        public void Rotate(Vector3 eulers)
        {
            rotation.angle += eulers.z;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            float r = angle * Mathf.Deg2Rad, cos = (float)System.Math.Cos(r), sin = (float)System.Math.Sin(r);
            Vector3 d = position - point;
            position = point + new Vector3(d.x * cos - d.y * sin, d.x * sin + d.y * cos, d.z);
            rotation.angle += angle;
        }
    }

    /// <summary>
    /// A UI element's rectangle about its position; offsetMin is its lower left corner from the
    /// parent's anchor, taken at the world origin, so it moves with the position.
    /// </summary>
    public class RectTransform : Transform
    {
        public Rect rect;

        public Vector2 offsetMin
        {
            get { return new Vector2(position.x + rect.x, position.y + rect.y); }
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SerializeField : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class HideInInspector : System.Attribute
    {
    }
}
