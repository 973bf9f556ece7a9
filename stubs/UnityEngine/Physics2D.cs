// Stand-in for the Unity engine: 2D colliders, overlap messages and queries; no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        static int count;
        [NonSerialized] internal int id = ++count;
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        /// <summary>
        /// Neither the transform's scale nor its rotation changes the box, unlike Unity.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position + (Vector3)offset, size);
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Enemy", "Obstacle" };

        public static int NameToLayer(string name) => Array.IndexOf(names, name);

        public static int GetMask(params string[] layers) => layers.Select(NameToLayer).Where(l => l >= 0).Sum(l => 1 << l);
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static Dictionary<(int, int), (Collider2D a, Collider2D b)> contacts = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignored.Add(Pair(layer1, layer2));
            else ignored.Remove(Pair(layer1, layer2));
        }

        static (int, int) Pair(int a, int b) => (Math.Min(a, b), Math.Max(a, b));

        internal static List<Collider2D> Colliders(int layerMask = ~0) =>
            Engine.Live<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0).ToList();

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;

        static bool Touches(Bounds b, Vector2 point, float radius)
        {
            float dx = Math.Max(b.min.x - point.x, Math.Max(0, point.x - b.max.x));
            float dy = Math.Max(b.min.y - point.y, Math.Max(0, point.y - b.max.y));
            return dx * dx + dy * dy <= radius * radius;
        }

        static Transform Root(Component c)
        {
            Transform t = c.transform;
            while (t.parent != null) t = t.parent;
            return t;
        }

        /// <summary>Sends enter, stay and exit to each collider's own object, after FixedUpdate.</summary>
        internal static void Step()
        {
            List<Collider2D> all = Colliders();
            var now = new Dictionary<(int, int), (Collider2D a, Collider2D b)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Any two overlapping colliders make a contact here, where Unity needs a
                    // Rigidbody2D on at least one of them.
                    if (Root(a) != Root(b) && !ignored.Contains(Pair(a.gameObject.layer, b.gameObject.layer)) && Overlap(a.bounds, b.bounds))
                        now[Pair(a.id, b.id)] = (a, b);
                }
            var before = contacts;
            contacts = now;
            foreach (var pair in now)
            {
                bool trigger = pair.Value.a.isTrigger || pair.Value.b.isTrigger;
                if (!before.ContainsKey(pair.Key))
                    Tell(pair.Value, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger);
                else if (trigger)
                    Tell(pair.Value, "OnTriggerStay2D", true);
            }
            // OnCollisionStay2D and OnCollisionExit2D are never sent here, though Unity sends
            // both.
            foreach (var pair in before)
                if (!now.ContainsKey(pair.Key) && (pair.Value.a.isTrigger || pair.Value.b.isTrigger))
                    Tell(pair.Value, "OnTriggerExit2D", true);
        }

        static void Tell((Collider2D a, Collider2D b) pair, string message, bool trigger)
        {
            if (pair.a) pair.a.gameObject.Send(message, true, trigger ? pair.b : new Collision2D { collider = pair.b }, false);
            if (pair.b) pair.b.gameObject.Send(message, true, trigger ? pair.a : new Collision2D { collider = pair.a }, false);
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = ~0) =>
            OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = ~0) =>
            Colliders(layerMask).Where(c => Touches(c.bounds, point, radius)).ToArray();

        /// <summary>The first collider that a circle meets on its way, the box grown by the radius.</summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask = ~0)
        {
            // With nothing hit, the distance stays float.MaxValue, where Unity's empty hit has
            // distance 0.
            RaycastHit2D hit = new RaycastHit2D { distance = float.MaxValue };
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Colliders(layerMask))
            {
                Vector3 min = c.bounds.min, max = c.bounds.max;
                float near = 0f, far = distance;
                bool miss = false;
                for (int axis = 0; axis < 2 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, v = axis == 0 ? d.x : d.y;
                    float lo = (axis == 0 ? min.x : min.y) - radius, hi = (axis == 0 ? max.x : max.y) + radius;
                    if (Math.Abs(v) < 1e-6f) miss = o < lo || o > hi;
                    else
                    {
                        float t1 = (lo - o) / v, t2 = (hi - o) / v;
                        near = Math.Max(near, Math.Min(t1, t2));
                        far = Math.Min(far, Math.Max(t1, t2));
                        miss = near > far;
                    }
                }
                if (!miss && near < hit.distance) hit = new RaycastHit2D { collider = c, distance = near };
            }
            return hit;
        }
    }
}
