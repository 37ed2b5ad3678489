// Plain stand-in for the Unity engine, not Unity itself: plain physics. Bodies move by their velocity, boxes are
// axis-aligned, and a body's box that starts to overlap another box sends a trigger or collision message.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Impulse }
    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity, angularVelocity, centerOfMass;
        public bool isKinematic, freezeRotation;
        public RigidbodyConstraints constraints;

        // An impulse, the only mode the game uses: the force in the body's own axes, divided by its mass.
        public void AddRelativeForce(Vector3 force, ForceMode mode) => velocity += transform.rotation * force / mass;
    }

    public class Collider : Component
    {
        public bool isTrigger, enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;

        internal (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 middle = transform.TransformPoint(center), scale = transform.lossyScale;
            Vector3 half = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)) / 2f;
            return (middle - half, middle + half);
        }

        internal bool Contains(Vector3 point)
        {
            var (min, max) = Bounds();
            return point.x > min.x && point.x < max.x && point.y > min.y && point.y < max.y && point.z > min.z && point.z < max.z;
        }

        internal bool Overlaps(BoxCollider other)
        {
            var (a, b) = Bounds();
            var (c, d) = other.Bounds();
            return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y && a.z < d.z && c.z < b.z;
        }
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f, suspensionDistance = 0.3f;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Transform transform => collider.transform;
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics
    {
        static HashSet<(int, int)> contacts = new HashSet<(int, int)>();

        static IEnumerable<BoxCollider> Boxes() => Engine.Components(typeof(BoxCollider)).Cast<BoxCollider>().Where(b => b.enabled);

        // The nearest box along the ray, skipping boxes that hold the origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            direction = direction.normalized;
            float nearest = maxDistance;
            foreach (var box in Boxes().Where(b => !b.Contains(origin)))
            {
                var (min, max) = box.Bounds();
                float enter = 0f, exit = nearest;
                for (int axis = 0; axis < 3 && enter <= exit; axis++)
                {
                    float o = origin[axis], d = direction[axis];
                    if (Math.Abs(d) < 1e-6f)
                    {
                        if (o < min[axis] || o > max[axis]) exit = -1f;
                        continue;
                    }
                    float t1 = (min[axis] - o) / d, t2 = (max[axis] - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { collider = box, point = origin + direction * enter };
                }
            }
            return hitInfo.collider != null;
        }

        internal static void Simulate()
        {
            var bodies = Engine.Components(typeof(Rigidbody)).Cast<Rigidbody>().ToArray();
            foreach (var body in bodies.Where(b => !b.isKinematic))
                body.transform.position += body.velocity * Time.deltaTime;
            var boxes = Boxes().ToArray();
            var touching = new HashSet<(int, int)>();
            foreach (var body in bodies)
            {
                var box = body.GetComponent<BoxCollider>();
                if (box == null || !box.enabled) continue;
                foreach (var other in boxes.Where(o => o.transform.root != body.transform.root && box.Overlaps(o)))
                {
                    var key = (Math.Min(box.id, other.id), Math.Max(box.id, other.id));
                    if (touching.Add(key) && !contacts.Contains(key)) Contact(box, other);
                }
            }
            contacts = touching;
        }

        static void Contact(BoxCollider a, BoxCollider b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
                return;
            }
            Vector3 velocity = Velocity(a) - Velocity(b);
            a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b, relativeVelocity = velocity }, SendMessageOptions.DontRequireReceiver);
            b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a, relativeVelocity = -velocity }, SendMessageOptions.DontRequireReceiver);
        }

        static Vector3 Velocity(Collider c) => c.GetComponent<Rigidbody>() != null ? c.GetComponent<Rigidbody>().velocity : Vector3.zero;
    }
}
