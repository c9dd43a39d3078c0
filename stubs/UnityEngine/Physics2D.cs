// Stand-in for Unity's 2D physics, plain: circle colliders, bodies moved by their velocity each fixed step,
// and trigger/collision messages for overlapping pairs. There is no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 linearVelocity { get; set; }
        public float mass { get; set; } = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            linearVelocity += mode == ForceMode2D.Impulse ? force / mass : force * Time.fixedDeltaTime / mass;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }

        internal Vector2 Center => transform.position;
        internal virtual float WorldRadius => 0f;
        internal bool Live => !isDestroyed && enabledField && gameObject.activeInHierarchy;
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }
    }

    public sealed class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics2D
    {
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Collider2D, Collider2D), bool> touching = new Dictionary<(Collider2D, Collider2D), bool>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore) { ignored.Add((collider1, collider2)); ignored.Add((collider2, collider1)); }
            else { ignored.Remove((collider1, collider2)); ignored.Remove((collider2, collider1)); }
        }

        static bool Overlaps(Collider2D a, Vector2 center, float radius)
        {
            float r = a.WorldRadius + radius;
            return (a.Center - center).sqrMagnitude < r * r;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            colliders.Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0 && Overlaps(c, point, radius)).ToArray();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) =>
            OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        internal static void Clear()
        {
            colliders.Clear();
            bodies.Clear();
            ignored.Clear();
            touching.Clear();
        }

        // One fixed step: move the bodies, then send the messages of the pairs that touch, began or ended touching.
        internal static void Step()
        {
            foreach (Rigidbody2D rb in bodies.ToArray())
                if (!rb.isDestroyed && rb.gameObject.activeInHierarchy && rb.linearVelocity != Vector2.zero)
                    rb.transform.position += (Vector3)(rb.linearVelocity * Time.fixedDeltaTime);

            Collider2D[] live = colliders.Where(c => c.Live).ToArray();
            Rigidbody2D[] rbs = live.Select(c => c.attachedRigidbody).ToArray();
            Vector2[] centers = live.Select(c => c.Center).ToArray();
            float[] radii = live.Select(c => c.WorldRadius).ToArray();
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    if (rbs[i] == null && rbs[j] == null || ReferenceEquals(rbs[i], rbs[j])) continue;
                    float r = radii[i] + radii[j];
                    if ((centers[i] - centers[j]).sqrMagnitude >= r * r || ignored.Contains((live[i], live[j]))) continue;
                    now[(live[i], live[j])] = live[i].isTrigger || live[j].isTrigger;
                }

            Dictionary<(Collider2D, Collider2D), bool> before = touching;
            touching = now;
            foreach (var pair in now)
            {
                bool began = !before.ContainsKey(pair.Key);
                Send(pair.Key.Item1, pair.Key.Item2, pair.Value, began ? Contact.Enter : Contact.Stay);
            }
            foreach (var pair in before)
                if (!now.ContainsKey(pair.Key))
                    Send(pair.Key.Item1, pair.Key.Item2, pair.Value, Contact.Exit);
        }

        enum Contact { Enter, Stay, Exit }

        static void Send(Collider2D a, Collider2D b, bool trigger, Contact contact)
        {
            SendTo(a, b, trigger, contact);
            SendTo(b, a, trigger, contact);
        }

        static void SendTo(Collider2D self, Collider2D other, bool trigger, Contact contact)
        {
            if (self.isDestroyed || !self.gameObject.activeInHierarchy) return;
            object arg = trigger ? other : new Collision2D { collider = other };
            foreach (Component c in self.gameObject.components.ToArray())
            {
                if (!(c is MonoBehaviour m) || m.isDestroyed) continue;
                EngineHost.Messages msgs = m.messages;
                var method = trigger
                    ? contact == Contact.Enter ? msgs.OnTriggerEnter2D : contact == Contact.Stay ? msgs.OnTriggerStay2D : msgs.OnTriggerExit2D
                    : contact == Contact.Enter ? msgs.OnCollisionEnter2D : contact == Contact.Stay ? msgs.OnCollisionStay2D : msgs.OnCollisionExit2D;
                EngineHost.Call(m, method, arg);
            }
        }
    }
}
