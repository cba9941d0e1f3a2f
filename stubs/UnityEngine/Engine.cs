// Stand-in for the Unity engine: the part of the engine that runs the game's scripts. It holds the
// scene, the input axes and the scene builders, and runs the fixed step; there is no rendering.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FixedDeltaTime = 0.02f;
        /// <summary>Builds each named scene's objects; SceneManager.LoadScene runs them.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>The input axes held down; Input.GetAxis reads 0 for any other.</summary>
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static string Scene { get; internal set; }
        public static IReadOnlyList<GameObject> Objects => objects;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        internal static double time;
        static readonly HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

        /// <summary>An object kept out of the scene, to be cloned by Instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        public static void Step()
        {
            var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in behaviours) Send(behaviour, "FixedUpdate");
            foreach (var o in objects)
            {
                var body = o.GetComponent<Rigidbody2D>();
                if (body == null) continue;
                o.transform.position.x += body.velocity.x * FixedDeltaTime;
                o.transform.position.y += body.velocity.y * FixedDeltaTime;
            }
            Collide();
            foreach (var behaviour in behaviours) Send(behaviour, "Update");
            time += FixedDeltaTime;
            foreach (var o in objects.Where(o => o.dieAt <= time).ToArray()) Remove(o);
        }

        internal static void Clear()
        {
            foreach (var o in objects.ToArray()) Remove(o);
        }

        static void Remove(GameObject o)
        {
            o.destroyed = true;
            objects.Remove(o);
            touching.RemoveWhere(pair => pair.Item1 == o || pair.Item2 == o);
        }

        /// <summary>Sends OnCollisionEnter2D to both objects when two enabled box colliders start to overlap.</summary>
        static void Collide()
        {
            var colliders = objects.Where(o => o.GetComponent<BoxCollider2D>() is { enabled: true }).ToArray();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    GameObject a = colliders[i], b = colliders[j];
                    if (!Overlap(a, b))
                    {
                        touching.Remove((a, b));
                    }
                    else if (touching.Add((a, b)))
                    {
                        foreach (var behaviour in a.components.OfType<MonoBehaviour>().ToArray()) Send(behaviour, "OnCollisionEnter2D", new Collision2D(b));
                        foreach (var behaviour in b.components.OfType<MonoBehaviour>().ToArray()) Send(behaviour, "OnCollisionEnter2D", new Collision2D(a));
                    }
                }
            }
        }

        static bool Overlap(GameObject a, GameObject b)
        {
            if (!a || !b || ignoredLayers.Contains((a.layer, b.layer))) return false;
            Vector2 sizeA = a.GetComponent<BoxCollider2D>().size, sizeB = b.GetComponent<BoxCollider2D>().size;
            return Math.Abs(a.transform.position.x - b.transform.position.x) < (sizeA.x + sizeB.x) / 2
                && Math.Abs(a.transform.position.y - b.transform.position.y) < (sizeA.y + sizeB.y) / 2;
        }

        /// <summary>Calls a script's message, private or public, by name, as Unity does; none once its object is gone.</summary>
        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            if (!behaviour.gameObject) return;
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public static class Input
    {
        public static float GetAxis(string axisName) => Engine.Axes.GetValueOrDefault(axisName);
    }

    public static class Physics2D
    {
        /// <summary>Objects on these two layers pass through each other without a collision.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            Engine.ignoredLayers.Add((layer1, layer2));
            Engine.ignoredLayers.Add((layer2, layer1));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        /// <summary>Replaces every object of the scene by those that the named scene's builder makes.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.Clear();
            Engine.Scene = sceneName;
            Engine.Scenes[sceneName]();
        }
    }
}
