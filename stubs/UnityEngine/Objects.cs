// Stand-in for the Unity engine: objects, components and scripts, as the game's scripts use them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Clones the original's GameObject with copies of its components into the running scene.
        /// A field of a copy that points at a part of the original points at the clone's own part.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
            var copies = new Dictionary<Object, Object> { [source] = clone };
            clone.components.Clear();
            foreach (Component component in source.components)
            {
                var copy = (Component)component.MemberwiseClone();
                clone.components.Add(copy);
                copies[component] = copy;
            }
            foreach (Component copy in clone.components)
            {
                for (var type = copy.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public
                        | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(copy) is Object part && copies.TryGetValue(part, out Object own))
                        {
                            field.SetValue(copy, own);
                        }
                    }
                }
            }
            clone.transform = (Transform)copies[source.transform];
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return (T)copies[original];
        }

        /// <summary>Takes the object out of the scene at the end of the step.</summary>
        public static void Destroy(GameObject obj)
        {
            Engine.destroyed.Add(obj);
        }
    }

    public sealed class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; internal set; }

        /// <summary>A new object joins the running scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity runs a new script's Awake and OnEnable inside AddComponent; this stub calls
            // neither, and the engine only calls Start at the end of a step or a load.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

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
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public enum Space { World }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 up => rotation * new Vector3(0, 1, 0);

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += translation;
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            // Only the z part of eulers is used and x and y are dropped, while Unity's Rotate
            // turns about all three axes.
            rotation = Quaternion.Euler(0, 0, rotation.eulerAngles.z + eulers.z);
        }
    }
}
