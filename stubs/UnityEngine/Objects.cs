// A stand-in for the Unity engine, not Unity: objects, components, scripts and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            // MemberwiseClone copies each component field by field, so arrays and lists stay
            // shared with the original; Unity copies serialized fields into new ones.
            foreach (Component c in original.components.Skip(1))
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Only marks the object to survive the next load, whereas Unity moves it into a separate
        /// scene.
        /// </summary>
        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
    }

    public class GameObject : Object
    {
        // the objects of the active scene, in the order they were made
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string name;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            scene.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public static GameObject Find(string name) => scene.Find(o => o.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(o => o.tag == tag).ToArray();

        // a UI button's click: every script of the object that has the method gets it
        public void SendMessage(string methodName)
        {
            // A message that no script has does nothing here; Unity's SendMessage logs an error
            // for a missing receiver by default.
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                script.Call(methodName);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        private bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                on = value;
                if (!value && this is Collider2D collider)
                {
                    Physics2D.touching.RemoveWhere(pair => pair.Item1 == collider || pair.Item2 == collider); // it may enter again
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Returns nothing here, whereas Unity returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Host.routines.Add(new Host.Routine { owner = this, steps = routine });
            }
        }

        public static void print(object message) => Debug.Log(message);

        internal void Call(string method, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        private float angle; // degrees about z, in [0, 360)

        public Vector3 position { get; set; }

        public Quaternion rotation
        {
            get => Quaternion.Euler(0f, 0f, angle);
            set => angle = value.eulerAngles.z;
        }

        public Vector3 eulerAngles
        {
            get => new Vector3(0f, 0f, angle);
            set => angle = Wrap(value.z);
        }

        // there are no parents
        public Vector3 localEulerAngles => eulerAngles;

        public Vector3 up => Turn(new Vector3(0f, 1f, 0f), angle);
        public Vector3 right => Turn(new Vector3(1f, 0f, 0f), angle);

        public void Rotate(Vector3 eulers) => angle = Wrap(angle + eulers.z);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            angle *= axis.z;
            position = point + Turn(position - point, angle);
            Rotate(new Vector3(0f, 0f, angle));
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? Turn(translation, angle) : translation;
        }

        internal static float Wrap(double degrees)
        {
            float wrapped = (float)(((degrees % 360.0) + 360.0) % 360.0);
            return wrapped >= 360f ? 0f : wrapped;
        }

        // exact at right angles
        private static Vector3 Turn(Vector3 v, double degrees)
        {
            double cos = double.CosPi(degrees / 180.0), sin = double.SinPi(degrees / 180.0);
            return new Vector3((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos), v.z);
        }
    }
}
