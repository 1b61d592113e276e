// Stand-in for the Unity engine: 2D physics with axis-aligned boxes, gravity, solid colliders and triggers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [System.Flags]
    public enum RigidbodyConstraints2D {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4
    }

    /// <summary>
    /// Moves its object by velocity each physics step, with gravity times gravityScale.
    /// </summary>
    public class Rigidbody2D : Component {

        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;
        public float gravityScale = 1;
    }

    /// <summary>
    /// An axis-aligned box around the object's position, solid unless a trigger.
    /// </summary>
    public class Collider2D : Behaviour {

        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        public Bounds bounds { get { return new Bounds(transform.position, size); } }

        internal bool Live { get { return enabled && gameObject.active && !Gone; } }
    }

    public class BoxCollider2D : Collider2D {
    }

    /// <summary>
    /// Taken by its bounds, as a box.
    /// </summary>
    public class PolygonCollider2D : Collider2D {
    }

    /// <summary>
    /// A box by its centre and size.
    /// </summary>
    public struct Bounds {

        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min { get { return new Vector3(center.x - size.x / 2, center.y - size.y / 2, 0); } }
        public Vector3 max { get { return new Vector3(center.x + size.x / 2, center.y + size.y / 2, 0); } }

        /// <summary>
        /// Boxes that only touch do not overlap.
        /// </summary>
        internal bool Overlaps(Bounds other)
        {
            const float touch = .001f;
            return min.x < other.max.x - touch && other.min.x < max.x - touch && min.y < other.max.y - touch && other.min.y < max.y - touch;
        }
    }

    /// <summary>
    /// The physics step, overlap queries and ignored pairs.
    /// </summary>
    public static class Physics2D {

        const float gravity = -9.81f;
        static HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        /// <summary>
        /// Every enabled collider, triggers too, that overlaps the box at point.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle)
        {
            Bounds box = new Bounds(point, size);
            return Colliders().Where(collider => collider.bounds.Overlaps(box)).ToArray();
        }

        static Collider2D[] Colliders()
        {
            return GameObject.Active().SelectMany(found => found.components.OfType<Collider2D>()).Where(collider => collider.Live).ToArray();
        }

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
        }

        /// <summary>
        /// Moves each body on x, then on y; a move into a solid collider goes back to contact and
        /// zeroes that velocity. Then trigger overlaps send OnTriggerEnter2D once and
        /// OnTriggerStay2D after, to both objects.
        /// </summary>
        internal static void Step()
        {
            Collider2D[] colliders = Colliders();
            foreach (Rigidbody2D body in GameObject.Active().Select(found => found.GetComponent<Rigidbody2D>()).Where(body => body != null))
            {
                bool frozenX = (body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0;
                bool frozenY = (body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0;
                body.velocity = new Vector2(frozenX ? 0 : body.velocity.x, frozenY ? 0 : body.velocity.y + gravity * body.gravityScale * Time.deltaTime);
                Move(body, colliders, new Vector2(body.velocity.x * Time.deltaTime, 0));
                Move(body, colliders, new Vector2(0, body.velocity.y * Time.deltaTime));
            }

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || ignored.Contains((a, b)) || !a.Live || !b.Live || !a.bounds.Overlaps(b.bounds)) { continue; }
                    now.Add((a, b));
                    string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    a.gameObject.SendMessage(message, b);
                    b.gameObject.SendMessage(message, a);
                }
            }
            touching = now;
        }

        static void Move(Rigidbody2D body, Collider2D[] colliders, Vector2 step)
        {
            if (step.x == 0 && step.y == 0) { return; }
            Transform moved = body.transform;
            moved.position += (Vector3)step;
            foreach (Collider2D own in colliders.Where(collider => collider.gameObject == body.gameObject && !collider.isTrigger))
            {
                foreach (Collider2D other in colliders)
                {
                    if (other.gameObject == body.gameObject || other.isTrigger || ignored.Contains((own, other)) || !own.bounds.Overlaps(other.bounds)) { continue; }
                    Bounds mine = own.bounds, theirs = other.bounds;
                    if (step.x > 0) { moved.position -= new Vector3(mine.max.x - theirs.min.x, 0, 0); }
                    else if (step.x < 0) { moved.position += new Vector3(theirs.max.x - mine.min.x, 0, 0); }
                    else if (step.y > 0) { moved.position -= new Vector3(0, mine.max.y - theirs.min.y, 0); }
                    else { moved.position += new Vector3(0, theirs.max.y - mine.min.y, 0); }
                    body.velocity = step.x != 0 ? new Vector2(0, body.velocity.y) : new Vector2(body.velocity.x, 0);
                }
            }
        }
    }
}
