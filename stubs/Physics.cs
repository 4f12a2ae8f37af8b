// Stand-in for Unity's physics (UnityEngine): sphere colliders, triggers, rigidbodies that keep
// their velocity, OverlapSphere and layers. Not Unity: a plain stand-in with no solid contacts.
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public enum ForceMode
    {
        Impulse,
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force / mass;
        }
    }

    public static class Physics
    {
        // The colliders on the mask's layers that touch the sphere.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Engine.Active<SphereCollider>()
                .Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Vector3.Distance(c.transform.position, position) <= radius + c.radius)
                .ToArray<Collider>();
        }
    }

    // There are no project settings here: a layer name gets the next free number on first use.
    public static class LayerMask
    {
        static readonly List<string> names = new() { "Default" };

        public static int NameToLayer(string layerName)
        {
            if (!names.Contains(layerName))
            {
                names.Add(layerName);
            }
            return names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Aggregate(0, (mask, layerName) => mask | 1 << NameToLayer(layerName));
        }
    }
}
