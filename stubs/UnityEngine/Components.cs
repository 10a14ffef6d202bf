// Stand-in for the Unity engine: the components and attributes that the game's scripts name. They hold
// what they are given; there is no physics or rendering.
using System;

namespace UnityEngine
{
    // Lets an object touch others within its radius.
    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        internal Collision(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public class Rigidbody : Component
    {
        internal Vector3 torque;

        public void AddTorque(Vector3 torque) => this.torque += torque;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
    }

    public class ParticleSystem : Component
    {
        Color startColor;

        public MainModule main => new MainModule(this);

        // Setting a property writes through to the particle system.
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) => this.system = system;

            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header) => this.header = header;
    }

    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;

        public RangeAttribute(float min, float max) => (this.min, this.max) = (min, max);
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }
}
