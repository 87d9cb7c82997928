// Stand-in for Unity's physics: colliders with world bounds, trigger events between triggers and bodies, a CharacterController that lands on solid colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var r = t.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }

        public abstract Bounds bounds { get; }

        internal bool Live { get { return this != null && enabled && gameObject.activeInHierarchy; } }

        protected Bounds Box(Vector3 center, Vector3 size)
        {
            var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
            return b;
        }

        protected Bounds Capsule(Vector3 center, float radius, float height, int direction)
        {
            var size = Vector3.one * radius * 2f;
            size[direction] = Mathf.Max(height, radius * 2f);
            return Box(center, size);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds { get { return Box(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), Vector3.one * radius * scale * 2f);
            }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        public override Bounds bounds { get { return Capsule(center, radius, height, direction); } }
    }

    /// <summary>
    /// Rigidbody holds nothing and moves nothing here, where Unity's falls under gravity and takes
    /// forces; it only marks its object and those below it as bodies for triggers.
    /// </summary>
    public class Rigidbody : Component { }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        const float stepOffset = 0.3f;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        public override Bounds bounds { get { return Capsule(center, radius, height, 1); } }

        /// <summary>
        /// Unlike Unity's CharacterController, horizontal motion is never blocked and Sides is
        /// never set. When not rising, the step lands on the highest solid top within stepOffset.
        /// When rising, it stops under the lowest bottom overhead. Only colliders whose boxes
        /// overlap the moved box in x and z count.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            if (!Live) return CollisionFlags.None;
            Bounds b = bounds;
            float bottom = b.min.y, top = b.max.y, dy = motion.y;
            var flags = CollisionFlags.None;
            b.center += new Vector3(motion.x, 0f, motion.z);
            foreach (var c in Physics.LiveColliders())
            {
                if (c.isTrigger || c.transform.IsChildOf(transform)) continue;
                Bounds o = c.bounds;
                if (b.min.x >= o.max.x || b.max.x <= o.min.x || b.min.z >= o.max.z || b.max.z <= o.min.z) continue;
                float up = o.max.y - bottom, down = o.min.y - top;
                if (motion.y <= 0f)
                {
                    if (up <= stepOffset && up >= motion.y - 0.001f && ((flags & CollisionFlags.Below) == 0 || up > dy)) { dy = up; flags |= CollisionFlags.Below; }
                }
                else if (down >= -0.001f && down < dy) { dy = down; flags |= CollisionFlags.Above; }
            }
            var delta = new Vector3(motion.x, dy, motion.z);
            transform.position += delta;
            velocity = Time.deltaTime > 0f ? delta / Time.deltaTime : Vector3.zero;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            return flags;
        }
    }

    public static class Physics
    {
        static List<(Collider trigger, Collider body)> contacts = new List<(Collider, Collider)>();

        internal static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
                if (c.Live) list.Add(c);
            return list;
        }

        static bool Touching(List<(Collider trigger, Collider body)> list, Collider a, Collider b)
        {
            foreach (var p in list)
                if ((ReferenceEquals(p.trigger, a) && ReferenceEquals(p.body, b)) || (ReferenceEquals(p.trigger, b) && ReferenceEquals(p.body, a))) return true;
            return false;
        }

        static void Send(Collider to, string message, Collider other)
        {
            if (to != null && other != null) to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        public static void Internal_FixedStep()
        {
            var all = LiveColliders();
            var bodies = all.FindAll(c => c is CharacterController || c.attachedRigidbody != null);
            var now = new List<(Collider trigger, Collider body)>();
            foreach (var t in all)
            {
                if (!t.isTrigger) continue;
                Bounds tb = t.bounds;
                Rigidbody tr = t.attachedRigidbody;
                foreach (var b in bodies)
                {
                    if (ReferenceEquals(t, b) || t.gameObject == b.gameObject || (tr != null && tr == b.attachedRigidbody)) continue;
                    // Overlap is tested on world bounding boxes, not shapes, unlike Unity, so
                    // colliders can trigger while apart at their box corners.
                    if (tb.Intersects(b.bounds) && !Touching(now, t, b)) now.Add((t, b));
                }
            }
            foreach (var p in contacts)
                if (!Touching(now, p.trigger, p.body)) { Send(p.trigger, "OnTriggerExit", p.body); Send(p.body, "OnTriggerExit", p.trigger); }
            foreach (var p in now)
            {
                string message = Touching(contacts, p.trigger, p.body) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(p.trigger, message, p.body); Send(p.body, message, p.trigger);
            }
            contacts = now;
        }
    }
}
