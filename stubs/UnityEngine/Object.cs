// Stand-in for the Unity engine: its objects, written from the calls that the game's scripts make.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool gone => destroyed;

        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.gone ? b is null || b.gone : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => original.Clone(original.transform.position, original.transform.rotation);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => original.Clone(position, rotation);

        // Deferred to the end of the frame.
        public static void Destroy(GameObject obj)
        {
            // Only GameObjects can be passed, with no delay, while Unity's Destroy takes any
            // Object and an optional delay.
            if (obj != null) Engine.destroyQueue.Add(obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isPrefab;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        GameObject(string name, bool prefab)
        {
            this.name = name;
            isPrefab = prefab;
            transform = new Transform { gameObject = this };
            if (!prefab) Engine.scene.Add(this);
        }

        /// <summary>
        /// Host only, no Unity member: a prefab asset, outside the scene. It is never stepped, found,
        /// touched or destroyed by a scene load, and its behaviours never wake.
        /// </summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name, true);

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => !isPrefab && !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            // Awake is sent even when the object is inactive, while Unity waits until the object
            // becomes active.
            if (!isPrefab && component is MonoBehaviour behaviour) Engine.Send(behaviour, "Awake");
            return component;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(go => go.activeInHierarchy && go.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(go => go.activeInHierarchy && go.tag == tag).ToArray();

        internal GameObject Clone(Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(name + "(Clone)") { tag = tag, activeSelf = activeSelf };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Only the components are copied, not child objects, while Unity's Instantiate copies
            // the whole hierarchy.
            foreach (Component component in components) copy.components.Add(component.CopyTo(copy));
            // Awake comes once every cloned field value is in place.
            foreach (MonoBehaviour behaviour in copy.components.OfType<MonoBehaviour>().ToList()) Engine.Send(behaviour, "Awake");
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool gone => gameObject is null || gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        // Copies every field value; references to assets stay as they are.
        internal Component CopyTo(GameObject owner)
        {
            // A copied field that pointed at the original's own components still points there,
            // while Unity redirects such references to the copy.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour behaviour) behaviour.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Each position stands alone, so moving a parent leaves its children behind, unlike Unity,
        /// where children follow.
        /// </summary>
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        // Positions are kept in world space, so a new parent keeps the world position.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        // Moves along the object's own axes.
        public void Translate(Vector3 translation) => position += rotation * translation;

        // Turns about the object's own axes.
        public void Rotate(Vector3 eulers) => rotation *= Quaternion.Euler(eulers);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.Schedule(this, methodName, time);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }
}
