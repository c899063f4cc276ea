// Plain stand-in for Unity's engine: box and sphere colliders, rigidbodies, queries and trigger messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public abstract class Collider : Component
    {
        private static int count;
        internal readonly int id = ++count;
        [SerializeField] private bool enabledSelf = true;
        public bool isTrigger;

        public bool enabled { get => enabledSelf; set => enabledSelf = value; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>The nearest point of the collider to p; p itself when it lies inside.</summary>
        public abstract Vector3 ClosestPoint(Vector3 p);
        internal abstract bool Cast(Ray ray, out float distance, out Vector3 point);
        internal abstract Vector3 Centre { get; }
        internal abstract float Reach { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Centre => transform.TransformPoint(center);
        internal override float Reach => Vector3.Scale(size, transform.lossyScale).magnitude / 2;

        internal Vector3 Half(int axis)
        {
            var s = transform.lossyScale;
            var local = axis == 0 ? Vector3.right * size.x * s.x : axis == 1 ? Vector3.up * size.y * s.y : Vector3.forward * size.z * s.z;
            return transform.rotation * (local / 2);
        }

        public override Vector3 ClosestPoint(Vector3 p)
        {
            var local = transform.InverseTransformPoint(p) - center;
            var h = size / 2;
            local = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
            return transform.TransformPoint(center + local);
        }

        internal override bool Cast(Ray ray, out float distance, out Vector3 point)
        {
            var o = transform.InverseTransformPoint(ray.origin) - center;
            var d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int face = 0;
            distance = 0;
            point = ray.origin;
            for (int i = 0; i < 3; i++)
            {
                float h = size[i] / 2;
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < -h || o[i] > h) return false;
                    continue;
                }
                float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
                if (Mathf.Min(t1, t2) > near)
                {
                    near = Mathf.Min(t1, t2);
                    face = i;
                }
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            if (near > far || near < 0) return false;
            // The hit lies on the face the ray enters by, exactly.
            var local = o + d * near;
            local[face] = (d[face] > 0 ? -size[face] : size[face]) / 2;
            distance = near;
            point = transform.TransformPoint(center + local);
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 Centre => transform.TransformPoint(center);
        internal override float Reach
        {
            get
            {
                var s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public override Vector3 ClosestPoint(Vector3 p)
        {
            var offset = p - Centre;
            return offset.magnitude <= Reach ? p : Centre + offset.normalized * Reach;
        }

        internal override bool Cast(Ray ray, out float distance, out Vector3 point)
        {
            var oc = ray.origin - Centre;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - Reach * Reach, disc = b * b - c;
            distance = -b - Mathf.Sqrt(Mathf.Max(disc, 0));
            point = ray.GetPoint(distance);
            return disc >= 0 && c > 0 && distance >= 0;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        /// <summary>
        /// Always gives the collider's transform, and a default hit with no collider throws a null
        /// reference error. Unity gives the attached rigidbody's transform when there is one, and
        /// null when nothing was hit.
        /// </summary>
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;
        public static bool queriesHitTriggers = true;
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        private static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction triggers) => Host.Live<Collider>()
            .Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)
            .Where(c => !c.isTrigger || triggers == QueryTriggerInteraction.Collide || (triggers == QueryTriggerInteraction.UseGlobal && queriesHitTriggers));

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Colliders(layerMask, queryTriggerInteraction).Where(c => Vector3.Distance(c.ClosestPoint(position), position) <= radius).ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders(layerMask, queryTriggerInteraction))
                if (c.Cast(ray, out var d, out var point) && d <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = d, point = point });
            // Hits come back sorted nearest first here, an order that Unity's RaycastAll does not
            // promise.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        /// <summary>
        /// One physics step: trigger messages for pairs in which one collider is a trigger and one
        /// belongs to a rigidbody, never two colliders of one rigidbody.
        /// </summary>
        internal static void Step()
        {
            var colliders = Host.Live<Collider>().Where(c => c.enabled).OrderBy(c => c.id).ToList();
            var bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            var centres = colliders.ToDictionary(c => c, c => c.Centre);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[a], rb = bodies[b];
                    if (!(a.isTrigger || b.isTrigger) || (ra == null && rb == null) || (ra != null && ra == rb)) continue;
                    if (Vector3.Distance(centres[a], centres[b]) < a.Reach + b.Reach && Overlap(a, b)) now.Add((a, b));
                }
            foreach (var (a, b) in now)
            {
                var message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Host.SendMessage(a.gameObject, message, b);
                Host.SendMessage(b.gameObject, message, a);
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2 && p.Item1.enabled && p.Item2.enabled))
            {
                if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                Host.SendMessage(a.gameObject, "OnTriggerExit", b);
                Host.SendMessage(b.gameObject, "OnTriggerExit", a);
            }
            touching = now;
        }

        private const float Skin = 1e-3f;

        private static bool Overlap(Collider a, Collider b)
        {
            if (a is BoxCollider ba && b is BoxCollider bb) return BoxesOverlap(ba, bb);
            var sphere = a as SphereCollider ?? (SphereCollider)b;
            var other = sphere == a ? b : a;
            return Vector3.Distance(other.ClosestPoint(sphere.Centre), sphere.Centre) < sphere.Reach - Skin;
        }

        private static bool BoxesOverlap(BoxCollider a, BoxCollider b)
        {
            var ha = new[] { a.Half(0), a.Half(1), a.Half(2) };
            var hb = new[] { b.Half(0), b.Half(1), b.Half(2) };
            var axes = new List<Vector3>();
            axes.AddRange(ha.Concat(hb).Select(v => v.normalized));
            foreach (var u in ha)
                foreach (var v in hb)
                    axes.Add(Vector3.Cross(u, v).normalized);
            var d = b.Centre - a.Centre;
            foreach (var axis in axes.Where(x => x.sqrMagnitude > 0.5f))
            {
                float ra = ha.Sum(v => Mathf.Abs(Vector3.Dot(v, axis))), rb = hb.Sum(v => Mathf.Abs(Vector3.Dot(v, axis)));
                if (Mathf.Abs(Vector3.Dot(d, axis)) >= ra + rb - Skin) return false;
            }
            return true;
        }
    }
}
