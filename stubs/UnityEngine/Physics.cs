// Stand-in for the Unity engine's physics, kept plain: bodies move by their velocity (no gravity,
// no solid contacts), colliders are world-aligned boxes, trigger pairs get OnTriggerEnter on first
// overlap and OnTriggerStay after, and rays hit the nearest box.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration }

    public enum RigidbodyConstraints { None, FreezeAll }

    public class Rigidbody : Component
    {
        bool kinematic;
        // Velocity change asked for since the last physics step.
        Vector3 pending;

        public float mass = 1f;
        public Vector3 velocity;
        public RigidbodyConstraints constraints;

        // A kinematic body is moved by its transform alone, so it keeps no velocity.
        public bool isKinematic
        {
            get { return kinematic; }
            set
            {
                kinematic = value;
                if (value) velocity = Vector3.zero;
            }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            pending += (mode == ForceMode.Force ? force / mass : force) * Time.fixedDeltaTime;
        }

        /// <summary>
        /// Sets the position at once, where Unity applies MovePosition during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }

        internal void Step()
        {
            if (isKinematic || constraints == RigidbodyConstraints.FreezeAll)
            {
                pending = Vector3.zero;
                return;
            }
            velocity += pending;
            pending = Vector3.zero;
            transform.position += velocity * Time.fixedDeltaTime;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual Bounds WorldBounds { get { return Physics.WorldBox(transform, Vector3.zero, Vector3.one); } }

        // Its own body or the nearest ancestor's.
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds { get { return Physics.WorldBox(transform, center, size); } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        /// <summary>
        /// The sphere is tested as a box here, so boxes can overlap it at the corners where Unity's
        /// sphere would not touch.
        /// </summary>
        internal override Bounds WorldBounds { get { return Physics.WorldBox(transform, Vector3.zero, Vector3.one * (radius * 2f)); } }
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayers.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
        }

        // The nearest collider box the ray enters.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            // Every active collider is tested, including those on the Ignore Raycast layer, which
            // Unity's default layer mask skips.
            foreach (Collider collider in ActiveColliders())
            {
                float distance;
                if (Enters(ray, collider.WorldBounds, out distance) && distance < nearest)
                {
                    nearest = distance;
                    hitInfo.transform = collider.transform;
                }
            }
            return hitInfo.transform != null;
        }

        static bool Enters(Ray ray, Bounds box, out float distance)
        {
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { box.min.x, box.min.y, box.min.z };
            float[] max = { box.max.x, box.max.y, box.max.z };
            float near = float.MinValue, far = float.MaxValue;
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(direction[i]) < 1e-8f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near >= 0f && near <= far;
        }

        internal static Bounds WorldBox(Transform transform, Vector3 center, Vector3 size)
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int corner = 0; corner < 8; corner++)
            {
                Vector3 local = center + Vector3.Scale(size * 0.5f, new Vector3((corner & 1) == 0 ? -1f : 1f, (corner & 2) == 0 ? -1f : 1f, (corner & 4) == 0 ? -1f : 1f));
                Vector3 world = transform.TransformPoint(local);
                min = Vector3.Min(min, world);
                max = Vector3.Max(max, world);
            }
            return Bounds.FromMinMax(min, max);
        }

        static List<Collider> ActiveColliders()
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject go in Host.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is Collider && !c.destroyed) found.Add((Collider)c);
                }
            }
            return found;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
        }

        // Moves the bodies, then sends the trigger messages of every pair that overlaps.
        internal static void Step()
        {
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body != null) body.Step();
            }

            List<Collider> colliders = ActiveColliders();
            Bounds[] boxes = new Bounds[colliders.Count];
            Rigidbody[] bodies = new Rigidbody[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
            {
                boxes[i] = colliders[i].WorldBounds;
                bodies[i] = colliders[i].attachedRigidbody;
            }

            List<(Collider, Collider)> pairs = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                if (!colliders[i].isTrigger) continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    if (j == i || (colliders[j].isTrigger && j < i)) continue;
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] == bodies[j]) continue;
                    int a = colliders[i].gameObject.layer, b = colliders[j].gameObject.layer;
                    if (ignoredLayers.Contains((Math.Min(a, b), Math.Max(a, b)))) continue;
                    if (Overlap(boxes[i], boxes[j])) pairs.Add((colliders[i], colliders[j]));
                }
            }

            HashSet<(Collider, Collider)> before = touching;
            touching = new HashSet<(Collider, Collider)>(pairs);
            foreach ((Collider, Collider) pair in pairs)
            {
                // A pair that stops overlapping just drops out of touching, with no OnTriggerExit
                // as Unity would send.
                string message = before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                Collider first = pair.Item1, second = pair.Item2;
                if (Alive(first) && Alive(second)) Host.SendTrigger(first.gameObject, message, second);
                if (Alive(first) && Alive(second)) Host.SendTrigger(second.gameObject, message, first);
            }
        }

        static bool Alive(Collider collider)
        {
            return !collider.destroyed && collider.gameObject.activeInHierarchy;
        }

        internal static void Reset()
        {
            ignoredLayers.Clear();
            touching.Clear();
        }
    }
}
