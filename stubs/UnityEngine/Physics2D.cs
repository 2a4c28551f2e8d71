// Stand-in for Unity's 2D physics: bodies move by their velocity, colliders are boxes, and contacts
// between objects of different roots send OnTriggerEnter2D, OnCollisionEnter2D and OnCollisionStay2D.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        /// <summary>A force applied for one physics step (fixedDeltaTime) on a body of mass 1.</summary>
        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 Extent => Vector2.zero;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Extent => size * 0.5f;
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Extent => size * 0.5f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Extent => new Vector2(radius, radius);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    internal static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step()
        {
            List<GameObject> live = Engine.SceneObjects().Where(o => o.activeInHierarchy).ToList();
            // Velocity is applied with no gravity, and solid bodies pass through each other. Unity
            // pulls bodies down by default and pushes solid colliders apart.
            foreach (Rigidbody2D body in live.SelectMany(o => o.components).OfType<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);

            var boxes = live.SelectMany(o => o.components).OfType<Collider2D>().Where(c => c.enabled)
                .Select(c => (collider: c, root: c.transform.root, center: (Vector2)c.transform.position + c.offset, extent: c.Extent)).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Collider2D a = boxes[i].collider, b = boxes[j].collider;
                    Vector2 distance = boxes[i].center - boxes[j].center, reach = boxes[i].extent + boxes[j].extent;
                    // Contacts count here even when neither side has a Rigidbody2D, and a trigger
                    // pair never gets stay or exit messages. Unity needs a Rigidbody2D on one side
                    // and also sends OnTriggerStay2D and OnTriggerExit2D.
                    if (ReferenceEquals(boxes[i].root, boxes[j].root) || Mathf.Abs(distance.x) >= reach.x || Mathf.Abs(distance.y) >= reach.y) continue;
                    (Collider2D, Collider2D) pair = touching.Contains((b, a)) ? (b, a) : (a, b);
                    now.Add(pair);
                    bool begins = !touching.Contains(pair);
                    if (begins && (a.isTrigger || b.isTrigger))
                    {
                        Send(a, "OnTriggerEnter2D", b);
                        Send(b, "OnTriggerEnter2D", a);
                    }
                    else if (!a.isTrigger && !b.isTrigger)
                    {
                        string message = begins ? "OnCollisionEnter2D" : "OnCollisionStay2D";
                        Send(a, message, new Collision2D { gameObject = b.gameObject });
                        Send(b, message, new Collision2D { gameObject = a.gameObject });
                    }
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send(Collider2D receiver, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in receiver.gameObject.components.OfType<MonoBehaviour>().ToList())
                Engine.Send(behaviour, message, argument);
        }
    }
}
