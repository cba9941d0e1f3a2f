// Stand-in for the Unity engine: its objects and the components that the game's scripts use.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal double dieAt = double.MaxValue;

        /// <summary>False for a missing object and for one removed from the scene.</summary>
        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        /// <summary>Clones a prefab, its components with their field values, into the scene.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in original.components)
            {
                // The clone is a shallow MemberwiseClone, so a reference field of the copy still
                // points at the original's object: this includes Animator's dictionary and a
                // script's reference to a prefab component. Unity instead remaps references within
                // the cloned object to the copy.
                var clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        /// <summary>Removes the object from the scene at the end of the fixed step in which t seconds have passed.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            obj.dieAt = System.Math.Min(obj.dieAt, Engine.time + t);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; } = new Transform();
        public GameObject gameObject => this;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>A new object stands in the scene, as in Unity.</summary>
        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// In this stub an unknown tag gives null, whereas Unity throws for a tag that is not
        /// defined in its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag);
    }

    public class Transform
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone()
        {
            var clone = (Component)MemberwiseClone();
            if (clone is MonoBehaviour behaviour) behaviour.started = false;
            return clone;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class BoxCollider2D : Component
    {
        public bool enabled = true;
        public Vector2 size = new Vector2(1, 1);
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public bool flipX;
        public Sprite sprite;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        internal Collision2D(GameObject other) => gameObject = other;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
