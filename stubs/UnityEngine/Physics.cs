// Stand-in for Unity's physics, plainly: axis-aligned box colliders, rigidbodies integrated in the
// fixed step with gravity, forces and drag, dynamic bodies pushed out of solid colliders, trigger
// enter messages and raycasts, with the project's layer collision matrix and the default raycast
// mask. Also Renderer, whose bounds follow its transform.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, VelocityChange }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                // The box keeps its axes aligned to the world and ignores the transform's
                // rotation, while a Unity BoxCollider turns with its transform.
                return new Bounds(transform.TransformPoint(center),
                    new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public bool detectCollisions = true;
        [NonSerialized] internal Vector3 pendingVelocityChange;

        public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);
        /// <summary>Every body has a mass of 1, so a force acts as an acceleration.</summary>
        public void AddForce(Vector3 force, ForceMode mode) =>
            pendingVelocityChange += mode == ForceMode.VelocityChange ? force : force * Time.fixedDeltaTime;
        /// <summary>Applied as a plain force: the stand-in has no torque.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force, ForceMode.Force);
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Transform transform => collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        /// <summary>The project's layer collision matrix: the pairs of layers that never touch.</summary>
        internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        /// <summary>Layer 2, which Raycast's default mask skips.</summary>
        const int IgnoreRaycastLayer = 2;

        internal static void Clear() => touching = new HashSet<(Collider, Collider)>();

        static (int, int) LayerPair(int layer1, int layer2) => (Math.Min(layer1, layer2), Math.Max(layer1, layer2));

        public static void IgnoreLayerCollision(int layer1, int layer2) => ignoredLayers.Add(LayerPair(layer1, layer2));

        static bool Ignored(Collider a, Collider b) => ignoredLayers.Contains(LayerPair(a.gameObject.layer, b.gameObject.layer));

        static List<Collider> Colliders() => Engine.objects
            .Where(o => !o.destroyed && o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<Collider>())
            .Where(c => c.enabled && !c.destroyed).ToList();

        internal static void Step(float dt)
        {
            var bodies = Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Rigidbody>()).Where(b => !b.destroyed).ToList();
            foreach (var b in bodies)
            {
                if (b.isKinematic) { b.pendingVelocityChange = Vector3.zero; continue; }
                b.velocity += b.pendingVelocityChange + (b.useGravity ? gravity * dt : Vector3.zero);
                b.pendingVelocityChange = Vector3.zero;
                b.velocity *= Mathf.Clamp01(1 - b.drag * dt);
                b.transform.position += b.velocity * dt;
            }
            var colliders = Colliders();
            var withBody = colliders.Select(c => (c, rb: c.attachedRigidbody)).ToList();
            foreach (var b in bodies.Where(b => !b.isKinematic && b.detectCollisions))
                foreach (var own in withBody.Where(p => p.rb == b && !p.c.isTrigger).Select(p => p.c))
                    foreach (var (other, rb) in withBody.Where(p => p.rb != b && !p.c.isTrigger && !Ignored(own, p.c)))
                        PushOut(b, own, other, rb != null && !rb.isKinematic && rb.detectCollisions ? 0.5f : 1f);

            // Bounds are taken once, after the bodies have moved.
            var placed = withBody.Select(p => (p.c, p.rb, box: p.c.bounds)).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < placed.Count; i++)
                for (int j = i + 1; j < placed.Count; j++)
                {
                    var (a, ra, aBox) = placed[i];
                    var (c, rc, cBox) = placed[j];
                    if (!(a.isTrigger || c.isTrigger) || (ra == null && rc == null) || ra == rc || Ignored(a, c)) continue;
                    if ((ra != null && !ra.detectCollisions) || (rc != null && !rc.detectCollisions)) continue;
                    if (!aBox.Intersects(cBox)) continue;
                    now.Add((a, c));
                    if (touching.Contains((a, c))) continue;
                    // Only entering is reported: no OnTriggerStay or OnTriggerExit is sent, unlike
                    // Unity.
                    Engine.SendTrigger(a.gameObject, c);
                    if (ra != null && ra.gameObject != a.gameObject) Engine.SendTrigger(ra.gameObject, c);
                    Engine.SendTrigger(c.gameObject, a);
                    if (rc != null && rc.gameObject != c.gameObject) Engine.SendTrigger(rc.gameObject, a);
                }
            touching = now;
        }

        /// <summary>Moves the body out of the other collider; against another dynamic body, by half.</summary>
        static void PushOut(Rigidbody b, Collider own, Collider other, float share)
        {
            // Solid contacts are resolved silently, with no OnCollisionEnter message as Unity
            // would send.
            Bounds p = own.bounds, q = other.bounds;
            if (!p.Intersects(q)) return;
            float[] push =
            {
                q.max.x - p.min.x, q.min.x - p.max.x,
                q.max.y - p.min.y, q.min.y - p.max.y,
                q.max.z - p.min.z, q.min.z - p.max.z,
            };
            int best = 0;
            for (int i = 1; i < 6; i++) if (Math.Abs(push[i]) < Math.Abs(push[best])) best = i;
            var d = Vector3.zero;
            var v = b.velocity;
            switch (best / 2)
            {
                case 0: d.x = push[best]; if (v.x * d.x < 0) v.x = 0; break;
                case 1: d.y = push[best]; if (v.y * d.y < 0) v.y = 0; break;
                default: d.z = push[best]; if (v.z * d.z < 0) v.z = 0; break;
            }
            b.velocity = v;
            b.transform.position += d * share;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var dir = direction.normalized;
            float best = float.MaxValue;
            foreach (var c in Colliders().Where(c => c.gameObject.layer != IgnoreRaycastLayer))
            {
                var b = c.bounds;
                if (b.Contains(origin)) continue;
                float t = RayBox(origin, dir, b);
                if (t >= 0 && t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, point = origin + dir * t };
                }
            }
            return best != float.MaxValue;
        }

        static float RayBox(Vector3 o, Vector3 d, Bounds b)
        {
            float tmin = 0, tmax = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return -1;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return -1;
            }
            return tmin;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// The box is the transform's position and lossy scale, as for a unit cube, where Unity
        /// takes it from the rendered mesh.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
}
