// Stand-in for the game engine: plain 2D physics. Bodies move by velocity and gravity; overlapping
// colliders (boxes, edges by their segments) with a body on one side get the trigger or collision
// messages; bodies are pushed back out of solid colliders that have no body (walls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        /// <summary>Mass 1: the force times the physics step is added to the velocity.</summary>
        public void AddForce(Vector2 force) { velocity += force * Time.fixedDeltaTime; }
    }

    public abstract class Collider2D : Behaviour
    {
        private static int lastId;
        internal readonly int id = ++lastId;
        internal float minX, minY, maxX, maxY;
        internal int seen;
        internal int known = -1;
        internal readonly List<(int, int)> cells = new List<(int, int)>();
        internal Rigidbody2D body;

        public bool isTrigger;
        public Vector2 offset;

        internal abstract void UpdateBounds();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// The box stays axis-aligned whatever the transform's rotation, because only the position
        /// and offset are used. In Unity a BoxCollider2D turns with its object.
        /// </summary>
        internal override void UpdateBounds()
        {
            Vector3 centre = transform.position + (Vector3)offset;
            minX = centre.x - size.x / 2;
            maxX = centre.x + size.x / 2;
            minY = centre.y - size.y / 2;
            maxY = centre.y + size.y / 2;
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        internal readonly List<Vector2> world = new List<Vector2>();

        internal override void UpdateBounds()
        {
            world.Clear();
            minX = minY = float.MaxValue;
            maxX = maxY = float.MinValue;
            foreach (Vector2 p in points)
            {
                Vector2 w = transform.position + transform.rotation * (Vector3)(p + offset);
                world.Add(w);
                minX = Math.Min(minX, w.x); maxX = Math.Max(maxX, w.x);
                minY = Math.Min(minY, w.y); maxY = Math.Max(maxY, w.y);
            }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Rigidbody2D rigidbody;
    }

    /// <summary>
    /// This struct has no conversion to bool here, so a miss shows only as a null collider. Unity's
    /// RaycastHit2D converts to true when something was hit.
    /// </summary>
    public struct RaycastHit2D
    {
        public Vector2 point;
        public Collider2D collider;
    }

    public static class LayerMask
    {
        private static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>
        /// Only the six built-in layer names map to bits here, and any other name adds nothing.
        /// Unity also looks up the layers that are named in the project's settings.
        /// </summary>
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int index = Array.IndexOf(builtIn, layerName);
                if (index >= 0) mask |= 1 << index;
            }
            return mask;
        }
    }

    public static class Physics2D
    {
        private const float Touch = 0.001f;
        private const float CellSize = 4;
        private static readonly Vector2 gravity = new Vector2(0, -9.81f);
        private static readonly Dictionary<(int, int), List<Collider2D>> grid = new Dictionary<(int, int), List<Collider2D>>();
        private static readonly Dictionary<(int, int), List<Collider2D>> still = new Dictionary<(int, int), List<Collider2D>>();
        private static Dictionary<(int, int), (Collider2D a, Collider2D b, bool stay)> contacts = new Dictionary<(int, int), (Collider2D, Collider2D, bool)>();
        private static int query;

        internal static void Clear()
        {
            contacts.Clear();
            still.Clear();
            grid.Clear();
        }

        /// <summary>The nearest non-trigger box on the mask's layers; a default hit (point zero) when none.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D nearest = default;
            float nearestT = float.MaxValue;
            foreach (Collider2D c in Engine.colliders)
            {
                // Triggers and edge colliders are never hit here. By default Unity's raycast also
                // hits triggers (Physics2D.queriesHitTriggers) and colliders of every shape.
                if (c.isTrigger || !(c is BoxCollider2D) || !Active(c) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.UpdateBounds();
                if (Clip(origin, d * distance, c, out float enter, out _) && enter * distance < nearestT)
                {
                    nearestT = enter * distance;
                    nearest = new RaycastHit2D { point = origin + d * nearestT, collider = c };
                }
            }
            return nearest;
        }

        private static bool Active(Collider2D c) => c.enabled && c.gameObject.IsLive && c.gameObject.activeInHierarchy;

        /// <summary>Where the segment from..from+delta enters and leaves the box, as fractions (0 to 1).</summary>
        private static bool Clip(Vector2 from, Vector2 delta, Collider2D box, out float enter, out float leave)
        {
            enter = 0;
            leave = 1;
            return ClipAxis(from.x, delta.x, box.minX - Touch, box.maxX + Touch, ref enter, ref leave)
                && ClipAxis(from.y, delta.y, box.minY - Touch, box.maxY + Touch, ref enter, ref leave);
        }

        private static bool ClipAxis(float start, float delta, float min, float max, ref float enter, ref float leave)
        {
            if (Math.Abs(delta) < 1e-9f) return start >= min && start <= max;
            float t1 = (min - start) / delta, t2 = (max - start) / delta;
            enter = Math.Max(enter, Math.Min(t1, t2));
            leave = Math.Min(leave, Math.Max(t1, t2));
            return enter <= leave;
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a.minX > b.maxX + Touch || b.minX > a.maxX + Touch || a.minY > b.maxY + Touch || b.minY > a.maxY + Touch) return false;
            if (a is EdgeCollider2D edge) return !(b is EdgeCollider2D) && Crosses(edge, b);
            if (b is EdgeCollider2D other) return Crosses(other, a);
            return true;
        }

        private static bool Crosses(EdgeCollider2D edge, Collider2D box)
        {
            for (int i = 0; i + 1 < edge.world.Count; i++)
                if (Clip(edge.world[i], edge.world[i + 1] - edge.world[i], box, out _, out _)) return true;
            return false;
        }

        /// <summary>Colliders with no body stay in their cells until their object moves or changes.</summary>
        private static void AddToGrid(Collider2D c, Dictionary<(int, int), List<Collider2D>> cells, List<(int, int)> placed)
        {
            for (int x = (int)Math.Floor(c.minX / CellSize); x <= (int)Math.Floor(c.maxX / CellSize); x++)
                for (int y = (int)Math.Floor(c.minY / CellSize); y <= (int)Math.Floor(c.maxY / CellSize); y++)
                {
                    if (!cells.TryGetValue((x, y), out List<Collider2D> cell)) cells[(x, y)] = cell = new List<Collider2D>();
                    cell.Add(c);
                    placed?.Add((x, y));
                }
        }

        internal static void Forget(Collider2D c)
        {
            foreach ((int, int) key in c.cells) still[key].Remove(c);
            c.cells.Clear();
        }

        private static List<Collider2D> Near(Collider2D c)
        {
            query++;
            List<Collider2D> found = new List<Collider2D>();
            for (int x = (int)Math.Floor(c.minX / CellSize); x <= (int)Math.Floor(c.maxX / CellSize); x++)
                for (int y = (int)Math.Floor(c.minY / CellSize); y <= (int)Math.Floor(c.maxY / CellSize); y++)
                {
                    Collect(c, still, (x, y), found);
                    Collect(c, grid, (x, y), found);
                }
            return found;
        }

        private static void Collect(Collider2D c, Dictionary<(int, int), List<Collider2D>> cells, (int, int) key, List<Collider2D> found)
        {
            if (!cells.TryGetValue(key, out List<Collider2D> cell)) return;
            foreach (Collider2D other in cell)
                if (other.seen != query && other != c)
                {
                    other.seen = query;
                    found.Add(other);
                }
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody2D body in Engine.bodies.ToArray())
            {
                if (!body.gameObject.IsLive || !body.gameObject.activeInHierarchy) continue;
                body.velocity += gravity * body.gravityScale * dt;
                if (body.velocity.x != 0 || body.velocity.y != 0) body.transform.position += (Vector3)(body.velocity * dt);
            }

            List<Collider2D> moving = new List<Collider2D>();
            foreach (Collider2D c in Engine.colliders)
            {
                int changed = c.transform.Changed();
                if (changed == c.known && c.body == null) continue;
                c.known = changed;
                Forget(c);
                if (!Active(c)) continue;
                c.body = BodyOf(c.gameObject);
                c.UpdateBounds();
                if (c.body == null) AddToGrid(c, still, c.cells);
                else moving.Add(c);
            }
            // Only box colliders are pushed out, so a body passes through solid edge colliders in
            // this stub but still gets their collision messages. In Unity an edge collider blocks
            // bodies.
            foreach (Collider2D c in moving)
                if (!c.isTrigger && c is BoxCollider2D)
                    foreach (Collider2D wall in Near(c))
                        if (!wall.isTrigger && wall.body == null && wall is BoxCollider2D) PushOut(c, wall);
            grid.Clear();
            foreach (Collider2D c in moving)
            {
                c.UpdateBounds();
                AddToGrid(c, grid, null);
            }
            foreach (Collider2D c in moving)
                if (!c.isTrigger && c is BoxCollider2D)
                    foreach (Collider2D other in Near(c))
                        if (!other.isTrigger && other.body != null && other.body != c.body && other.id > c.id && other is BoxCollider2D) PushOut(c, other);

            Dictionary<(int, int), (Collider2D a, Collider2D b, bool stay)> now = new Dictionary<(int, int), (Collider2D, Collider2D, bool)>();
            foreach (Collider2D c in moving)
                foreach (Collider2D other in Near(c))
                {
                    if (other.body == c.body || (other.body != null && other.id < c.id) || !Overlap(c, other)) continue;
                    (int, int) key = (Math.Min(c.id, other.id), Math.Max(c.id, other.id));
                    // A contact that is already known keeps its first tuple, so whether Stay
                    // messages go out is decided once, when the overlap begins. A receiver added
                    // later gets none. Unity sends OnTriggerStay2D on every step to any script
                    // that has it.
                    now[key] = contacts.TryGetValue(key, out var known) ? known : (c, other, Stays(c) || Stays(other));
                }

            Dictionary<(int, int), (Collider2D a, Collider2D b, bool stay)> before = contacts;
            contacts = now;
            foreach (KeyValuePair<(int, int), (Collider2D a, Collider2D b, bool stay)> pair in before)
                if (!now.ContainsKey(pair.Key)) Tell(pair.Value.a, pair.Value.b, "Exit");
            foreach (KeyValuePair<(int, int), (Collider2D a, Collider2D b, bool stay)> pair in now)
                if (!before.ContainsKey(pair.Key)) Tell(pair.Value.a, pair.Value.b, "Enter");
                else if (pair.Value.stay) Tell(pair.Value.a, pair.Value.b, "Stay");
        }

        private static Rigidbody2D BodyOf(GameObject o)
        {
            for (Transform t = o.transform; t != null; t = t.parent)
                foreach (Component c in t.gameObject.components)
                    if (c is Rigidbody2D body) return body;
            return null;
        }

        /// <summary>Out of a wall along the shorter axis; two bodies (mass 1 each) move half of it each.</summary>
        private static void PushOut(Collider2D c, Collider2D wall)
        {
            c.UpdateBounds();
            wall.UpdateBounds();
            float right = wall.maxX - c.minX, left = c.maxX - wall.minX, up = wall.maxY - c.minY, down = c.maxY - wall.minY;
            float x = Math.Min(right, left), y = Math.Min(up, down);
            if (x <= 0 || y <= 0) return;
            Vector3 push = x < y ? new Vector3(right < left ? right : -left, 0) : new Vector3(0, up < down ? up : -down);
            if (wall.body == null) Move(c.body, push);
            else
            {
                Move(c.body, push / 2);
                Move(wall.body, push / -2);
                wall.UpdateBounds();
            }
            c.UpdateBounds();
        }

        private static void Move(Rigidbody2D body, Vector3 push)
        {
            body.transform.position += push;
            if (body.velocity.x * push.x < 0) body.velocity.x = 0;
            if (body.velocity.y * push.y < 0) body.velocity.y = 0;
        }

        private static void Tell(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            if (trigger && phase == "Stay") { Send(a, "OnTriggerStay2D", b); Send(b, "OnTriggerStay2D", a); return; }
            // OnCollisionStay2D is never sent by this stub, whereas Unity sends it on each step
            // while two colliders keep touching.
            if (!trigger && phase == "Stay") return;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Send(a, message, trigger ? b : Collision(b));
            Send(b, message, trigger ? a : Collision(a));
        }

        /// <summary>Whether a script on the collider's object or its body's object has OnTriggerStay2D.</summary>
        private static bool Stays(Collider2D c) =>
            Engine.Receives(c.gameObject, "OnTriggerStay2D") || (c.body != null && Engine.Receives(c.body.gameObject, "OnTriggerStay2D"));

        private static Collision2D Collision(Collider2D other) => new Collision2D
        {
            gameObject = other.body != null ? other.body.gameObject : other.gameObject,
            rigidbody = other.body,
        };

        private static void Send(Collider2D self, string message, object other)
        {
            Engine.Send(self.gameObject, message, new[] { other });
            if (self.body != null && self.body.gameObject != self.gameObject) Engine.Send(self.body.gameObject, message, new[] { other });
        }
    }
}
