// Stands in for Unity's 2D physics (not Unity's code): axis-aligned boxes only, written from what the
// game's scripts call. Bodies move by their velocity under gravity and are stopped by solid boxes
// without a body, and slowed sideways by friction while resting on one; overlaps raise the trigger and
// collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float gravityScale = 1;
        internal Vector2? target;

        public Vector2 position => transform.position;
        public void MovePosition(Vector2 position) => target = position;
        /// <summary>
        /// Mass is not used here, so every body acts as if its mass were 1; Unity divides the force
        /// by Rigidbody2D.mass in both modes.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1);
    }

    public class Collider2D : Component {
        internal Rigidbody2D body;
        internal Vector2 min, max;
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal void Measure() {
            Vector3 s = transform.lossyScale;
            Vector2 center = transform.position + Vector3.Scale(s, offset);
            Vector2 half = new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) / 2;
            min = center - half;
            max = center + half;
        }
    }

    public class Collision2D {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class LayerMask {
        /// <summary>Filled by the host, as Unity keeps the layer names in the project settings.</summary>
        public static readonly string[] names = new string[32];
        /// <summary>
        /// A name not in names gives IndexOf -1, and C# masks a shift of -1 to 31, so bit 31 is
        /// set; Unity's GetMask skips names it does not know.
        /// </summary>
        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, n) => mask | 1 << Array.IndexOf(names, n));
    }

    public static class Physics2D {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float eps = 1e-4f;
        static HashSet<(Collider2D, Collider2D)> triggers = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> collisions = new HashSet<(Collider2D, Collider2D)>();

        static List<BoxCollider2D> Boxes() {
            List<BoxCollider2D> boxes = GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider2D>()).ToList();
            foreach (BoxCollider2D b in boxes) {
                b.Measure();
                b.body = null;
                for (Transform t = b.transform; t != null && b.body == null; t = t.parent) b.body = t.GetComponent<Rigidbody2D>();
            }
            return boxes;
        }

        static bool Overlap(Collider2D a, Collider2D b) =>
            a.min.x < b.max.x - eps && b.min.x < a.max.x - eps && a.min.y < b.max.y - eps && b.min.y < a.max.y - eps;

        static (Collider2D, Collider2D) Pair(Collider2D a, Collider2D b) => a.id < b.id ? (a, b) : (b, a);

        internal static void Step() {
            List<BoxCollider2D> boxes = Boxes();
            List<BoxCollider2D> walls = boxes.Where(b => !b.isTrigger && b.body == null).ToList();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>(), inside = new HashSet<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D rb in GameObject.scene.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(rb => rb != null)) {
                // Each call advances by Time.deltaTime, whereas Unity's default fixed-update
                // simulation steps by Time.fixedDeltaTime.
                rb.velocity += gravity * rb.gravityScale * Time.deltaTime;
                Vector2 move = rb.target.HasValue ? rb.target.Value - rb.position : rb.velocity * Time.deltaTime;
                rb.target = null;
                List<BoxCollider2D> solid = rb.gameObject.GetComponents<BoxCollider2D>().Where(b => !b.isTrigger).ToList();
                Move(rb, solid, walls, 0, move.x, touching);
                // Resting on a solid below: the default friction of 0.4 under gravity slows the body sideways.
                if (Move(rb, solid, walls, 1, move.y, touching) && move.y < 0)
                    rb.velocity.x = Math.Sign(rb.velocity.x) * Math.Max(0, Math.Abs(rb.velocity.x) - 0.4f * -gravity.y * rb.gravityScale * Time.deltaTime);
            }
            foreach (BoxCollider2D b in boxes) b.Measure();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++) {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if (a.body == b.body || !Overlap(a, b)) continue;
                    (a.isTrigger || b.isTrigger ? inside : touching).Add(Pair(a, b));
                }
            foreach (var p in triggers.Where(p => !inside.Contains(p))) Send(p, "OnTriggerExit2D");
            foreach (var p in inside) Send(p, triggers.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            // Only the enter message is sent for touching pairs; Unity also sends
            // OnCollisionStay2D and OnCollisionExit2D, which never arrive here.
            foreach (var p in touching.Where(p => !collisions.Contains(p))) Send(p, "OnCollisionEnter2D");
            triggers = inside;
            collisions = touching;
        }

        /// <summary>Moves the body along one axis and pushes its solid boxes back out of the walls they enter; true if it met one.</summary>
        static bool Move(Rigidbody2D rb, List<BoxCollider2D> solid, List<BoxCollider2D> walls, int axis, float d,
                         HashSet<(Collider2D, Collider2D)> touching) {
            if (d == 0) return false;
            bool met = false;
            Vector3 unit = axis == 0 ? new Vector3(1, 0, 0) : new Vector3(0, 1, 0);
            rb.transform.position += unit * d;
            foreach (BoxCollider2D c in solid)
                foreach (BoxCollider2D w in walls) {
                    c.Measure();
                    if (!Overlap(c, w)) continue;
                    rb.transform.position += unit * (d > 0 ? w.min[axis] - c.max[axis] : w.max[axis] - c.min[axis]);
                    if (axis == 0) rb.velocity.x = 0;
                    else rb.velocity.y = 0;
                    touching.Add(Pair(c, w));
                    met = true;
                }
            return met;
        }

        static void Send((Collider2D a, Collider2D b) p, string message) {
            if (!p.a || !p.b) return;
            bool collision = message == "OnCollisionEnter2D";
            p.a.gameObject.SendMessage(message, collision ? new Collision2D { collider = p.b } : p.b);
            p.b.gameObject.SendMessage(message, collision ? new Collision2D { collider = p.a } : p.a);
        }

        /// <summary>The nearest box on the mask's layers that the ray meets within distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
            RaycastHit2D hit = default;
            foreach (BoxCollider2D c in Boxes().Where(c => (layerMask & 1 << c.gameObject.layer) != 0)) {
                float near = 0, far = distance;
                for (int i = 0; i < 2; i++) {
                    if (direction[i] == 0) {
                        if (origin[i] < c.min[i] || origin[i] > c.max[i]) near = float.MaxValue;
                        continue;
                    }
                    // The direction is not normalized, so distance and the hit's distance count in
                    // lengths of direction; Unity measures both in world units.
                    float t1 = (c.min[i] - origin[i]) / direction[i], t2 = (c.max[i] - origin[i]) / direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && (!hit || near < hit.distance)) hit = new RaycastHit2D { collider = c, distance = near };
            }
            return hit;
        }
    }
}
