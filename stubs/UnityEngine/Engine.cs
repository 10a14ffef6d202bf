// Stand-in for the Unity engine: the frame loop and the static services that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // Holds the scene and plays its frames; Unity does this in its own player.
    internal static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly List<(MonoBehaviour behaviour, string method, int frame)> invokes = new List<(MonoBehaviour, string, int)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();
        internal static bool inFrame;

        // Messages are found by name, private or public.
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            (Type, string) key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>
        /// Invoke delays become whole frames, rounded up, where Unity counts real time: a delay of
        /// 0.5 s becomes 25 frames after the current one.
        /// </summary>
        internal static void Schedule(MonoBehaviour behaviour, string method, float seconds) =>
            invokes.Add((behaviour, method, Time.frameCount + (int)Math.Ceiling(seconds / Time.fixedDeltaTime - 0.001)));

        static List<MonoBehaviour> Behaviours() =>
            scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        static void Step(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.started && behaviour.gameObject.activeInHierarchy) Send(behaviour, message);
        }

        internal static void PlayFrame()
        {
            inFrame = true;
            Time.frameCount++;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // FixedUpdate runs exactly once per frame here, while Unity runs it as many times as
            // fixed steps fit into the frame's real time.
            Step("FixedUpdate");
            Contacts();
            Step("Update");
            foreach (var call in invokes.Where(call => call.frame <= Time.frameCount).ToList())
            {
                invokes.Remove(call);
                if (call.behaviour != null) Send(call.behaviour, call.method);
            }
            foreach (GameObject go in destroyQueue.ToList()) Remove(go);
            destroyQueue.Clear();
            inFrame = false;
            SceneManagement.SceneManager.LoadPending();
            Input.EndFrame();
        }

        // OnCollisionEnter runs once on both objects when two colliders begin to overlap.
        static void Contacts()
        {
            var bodies = scene.Where(go => go.activeInHierarchy).Select(go => (go, collider: go.GetComponent<SphereCollider>()))
                .Where(body => body.collider != null).Select(body => (body.go, body.collider.radius)).ToList();
            var now = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < bodies.Count; i++)
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    var (a, b) = (bodies[i], bodies[j]);
                    // Any two sphere colliders closer than their radii summed get OnCollisionEnter
                    // here, with no Rigidbody needed. Unity sends it only when one of the pair has
                    // a Rigidbody.
                    if (Vector3.Distance(a.go.transform.position, b.go.transform.position) >= a.radius + b.radius) continue;
                    now.Add((a.go, b.go));
                    if (touching.Contains((a.go, b.go))) continue;
                    Touch(a.go, b.go);
                    Touch(b.go, a.go);
                }
            touching = now;
        }

        static void Touch(GameObject go, GameObject other)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
                Send(behaviour, "OnCollisionEnter", new Collision(other));
        }

        // An object's children go with it.
        internal static void Remove(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject);
            go.destroyed = true;
            go.transform.parent = null;
            scene.Remove(go);
        }
    }

    public static class Application
    {
        /// <summary>Host only, no Unity member: true once Quit has been called.</summary>
        public static bool quitCalled { get; private set; }

        /// <summary>
        /// This only raises the flag: unlike Unity's Quit, nothing stops until the host checks
        /// quitCalled.
        /// </summary>
        public static void Quit() => quitCalled = true;

        /// <summary>
        /// Host only, no Unity member: plays one frame of 0.02 s. Start for new behaviours, FixedUpdate,
        /// contacts, Update, the Invoke calls due, the frame's Destroy calls, then a scene to load.
        /// </summary>
        public static void PlayFrame() => Engine.PlayFrame();
    }

    public static class Time
    {
        public static float fixedDeltaTime => 0.02f;
        /// <summary>
        /// Every frame lasts exactly 0.02 s here, and fixedDeltaTime can't be set; Unity measures
        /// deltaTime from real frame time.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { W, A, S, D, Space, P, Escape }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

        /// <summary>Host only, no Unity member: the keys held from the next frame on.</summary>
        public static void SetKeys(IEnumerable<KeyCode> keys) => held = new HashSet<KeyCode>(keys);

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);

        public static float GetAxisRaw(string axisName) => axisName switch
        {
            "Horizontal" => Axis(KeyCode.A, KeyCode.D),
            "Vertical" => Axis(KeyCode.S, KeyCode.W),
            _ => throw new ArgumentException("No input axis named " + axisName),
        };

        static float Axis(KeyCode negative, KeyCode positive) => (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);

        internal static void EndFrame() => heldBefore = new HashSet<KeyCode>(held);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        // The maximum is left out.
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        // Both ends are included.
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * (float)(random.Next() / (double)(int.MaxValue - 1));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);
    }
}
