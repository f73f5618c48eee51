// Stand-in for Unity's engine: UnityEngine.Physics2D, just enough for the fights. Bodies fall under
// gravity and move by their velocity; static colliders stop them and zero the velocity into them;
// two bodies on the same layer are pushed apart along x.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        /// <summary>The nearest live collider on a layer in the mask within radius of point, or null.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            // When several colliders overlap the circle, this gives the one nearest the point,
            // while Unity returns the one with the lowest z coordinate.
            Collider2D best = null;
            float bestDist = float.MaxValue;
            foreach (Collider2D c in Engine.colliders)
            {
                if (!c.IsLive || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d = c.Distance(point);
                if (d <= radius && d < bestDist) { best = c; bestDist = d; }
            }
            return best;
        }

        /// <summary>Only the zero-length cast is served: the smallest collider containing the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is never read: among live colliders containing the origin, the one
            // with the smallest half-extent product wins. Unity instead casts an unbounded ray
            // along the direction and returns the first collider it meets.
            Collider2D best = null;
            float bestArea = float.MaxValue;
            foreach (Collider2D c in Engine.colliders)
            {
                if (!c.IsLive || c.Distance(origin) > 0) continue;
                Vector2 h = c.HalfExtents;
                if (h.x * h.y < bestArea) { best = c; bestArea = h.x * h.y; }
            }
            return new RaycastHit2D { collider = best };
        }

        internal static void Step(float dt)
        {
            List<Rigidbody2D> live = Engine.bodies.Where(b => !b.destroyed && b.simulated && b.gameObject.activeInHierarchy)
                .OrderBy(b => Depth(b.transform)).ToList();
            List<Vector3> start = live.Select(b => b.transform.position).ToList();
            List<Collider2D> statics = Engine.colliders.Where(c => c.IsLive && c.attachedRigidbody == null).ToList();

            for (int i = 0; i < live.Count; i++)
            {
                Rigidbody2D rb = live[i];
                rb.velocity += gravity * (rb.gravityScale * dt);
                rb.angularVelocity *= 1f / (1f + rb.angularDrag * dt);
                Vector3 p = start[i];
                p.x += rb.velocity.x * dt;
                p.y += rb.velocity.y * dt;
                rb.transform.position = p;
                if (!rb.freezeRotation)
                    rb.transform.rotation = Quaternion.Euler(0, 0, rb.angularVelocity * dt) * rb.transform.rotation;
                Collide(rb, statics);
            }

            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    PushApart(live[i], live[j]);
        }

        private static int Depth(Transform t) => t.parent == null ? 0 : 1 + Depth(t.parent);

        private static IEnumerable<Collider2D> OwnColliders(Rigidbody2D rb) =>
            rb.gameObject.components.OfType<Collider2D>().Where(c => c.IsLive);

        /// <summary>How far two shapes overlap along x and along y; negative where they are apart.</summary>
        private static (float x, float y) Overlap(Collider2D a, Collider2D b)
        {
            Vector2 pa = a.Center, ha = a.HalfExtents, pb = b.Center, hb = b.HalfExtents;
            return (ha.x + hb.x - Mathf.Abs(pa.x - pb.x), ha.y + hb.y - Mathf.Abs(pa.y - pb.y));
        }

        private static void Collide(Rigidbody2D rb, List<Collider2D> statics)
        {
            HashSet<Collider2D> touching = new HashSet<Collider2D>();
            foreach (Collider2D own in OwnColliders(rb))
            {
                foreach (Collider2D wall in statics)
                {
                    Vector2 a = own.Center, b = wall.Center;
                    (float ox, float oy) = Overlap(own, wall);
                    if (ox < -0.001f || oy < -0.001f) continue;
                    touching.Add(wall);
                    if (ox <= 0 || oy <= 0) continue;
                    Vector3 p = rb.transform.position;
                    Vector2 v = rb.velocity;
                    if (ox < oy)
                    {
                        float sign = a.x < b.x ? -1f : 1f;
                        p.x += ox * sign;
                        if (v.x * sign < 0) v.x = 0;
                    }
                    else
                    {
                        float sign = a.y < b.y ? -1f : 1f;
                        p.y += oy * sign;
                        if (v.y * sign < 0) v.y = 0;
                    }
                    rb.transform.position = p;
                    rb.velocity = v;
                }
            }
            foreach (Collider2D wall in touching.Where(w => !rb.contacts.Contains(w)).ToList())
                Engine.SendCollision(rb.gameObject, new Collision2D { collider = wall });
            rb.contacts.Clear();
            rb.contacts.UnionWith(touching);
        }

        private static void PushApart(Rigidbody2D a, Rigidbody2D b)
        {
            if (a.gameObject.layer != b.gameObject.layer) return;
            foreach (Collider2D ca in OwnColliders(a))
            {
                foreach (Collider2D cb in OwnColliders(b))
                {
                    (float ox, float oy) = Overlap(ca, cb);
                    if (ox <= 0 || oy <= 0) continue;
                    float sign = ca.Center.x < cb.Center.x ? -1f : 1f;
                    Vector3 p = a.transform.position;
                    p.x += ox * 0.5f * sign;
                    a.transform.position = p;
                    p = b.transform.position;
                    p.x -= ox * 0.5f * sign;
                    b.transform.position = p;
                    Vector2 va = a.velocity, vb = b.velocity;
                    if (va.x * sign < 0) va.x = 0;
                    if (vb.x * sign > 0) vb.x = 0;
                    a.velocity = va;
                    b.velocity = vb;
                    return;
                }
            }
        }
    }
}
