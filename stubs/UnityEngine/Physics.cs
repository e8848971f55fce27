// Stand-in for Unity's 2D physics, reduced to what the game needs: Rigidbody2D velocity moves the body each fixed
// step, OnTriggerEnter2D between overlapping colliders when one is a trigger, OverlapPoint, and a point raycast.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale;
        public RigidbodyType2D bodyType;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal Vector2 Center => (Vector2)transform.position + new Vector2(offset.x * transform.lossyScale.x, offset.y * transform.lossyScale.y);
        internal virtual Vector2 Extents => Vector2.zero;
        public virtual bool OverlapPoint(Vector2 p)
        {
            var d = p - Center; var e = Extents;
            return Mathf.Abs(d.x) <= e.x && Mathf.Abs(d.y) <= e.y;
        }
        internal bool Overlaps(Collider2D o)
        {
            var d = Center - o.Center;
            if (this is CircleCollider2D a && o is CircleCollider2D b) return d.magnitude <= a.Radius + b.Radius;
            var e = Extents + o.Extents;
            return Mathf.Abs(d.x) <= e.x && Mathf.Abs(d.y) <= e.y;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float Radius => radius * System.MathF.Max(System.MathF.Abs(transform.lossyScale.x), System.MathF.Abs(transform.lossyScale.y));
        internal override Vector2 Extents => new Vector2(Radius, Radius);
        public override bool OverlapPoint(Vector2 p) => (p - Center).magnitude <= Radius;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Extents => new Vector2(Mathf.Abs(size.x * transform.lossyScale.x), Mathf.Abs(size.y * transform.lossyScale.y)) / 2;
    }

    public class BoxCollider : Behaviour { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string n)
        {
            // An unknown name is appended and given the next index here, unlike Unity, which
            // returns -1 for a layer name it does not define.
            if (!names.Contains(n)) names.Add(n);
            return names.IndexOf(n);
        }
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static IEnumerable<Collider2D> Colliders() => Engine.Find<Collider2D>(false).Where(c => c.enabled);

        /// <summary>A zero-direction cast hits the collider under the origin; other casts report no hit.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            if (direction != Vector2.zero) return default;
            var c = Colliders().LastOrDefault(x => x.OverlapPoint(origin));
            return new RaycastHit2D { collider = c, point = origin };
        }

        internal static void Step(float dt)
        {
            // Velocity is the only motion: gravityScale and bodyType are ignored, so no body
            // falls, unlike a Dynamic body in Unity.
            foreach (var rb in Engine.Find<Rigidbody2D>(false).ToList())
                if (rb.velocity != Vector2.zero) rb.transform.position += (Vector3)(rb.velocity * dt);
            var all = Colliders().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    var a = all[i]; var b = all[j];
                    // Only pairs with a trigger count, and neither needs a Rigidbody2D; only
                    // OnTriggerEnter2D is sent, never the Stay or Exit messages Unity sends.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isActiveAndEnabled && b.isActiveAndEnabled) Engine.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                    if (a.isActiveAndEnabled && b.isActiveAndEnabled) Engine.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
