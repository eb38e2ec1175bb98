// Stand-in for Unity's physics: Rigidbody moved in fixed steps (no gravity), colliders as boxes turning with their objects, sending trigger enter/exit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float drag;
        public Vector3 velocity;
        /// <summary>Radians per second, world space.</summary>
        public Vector3 angularVelocity;
        [NonSerialized] internal Vector3 m_Force;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        /// <summary>
        /// No mass here: the force is added to velocity as an acceleration, as Unity does only for
        /// a body of its default mass 1.
        /// </summary>
        public void AddForce(Vector3 force) => m_Force += force;

        internal void Step(float dt)
        {
            velocity += m_Force * dt;
            m_Force = Vector3.zero;
            velocity *= Math.Max(0f, 1f - drag * dt);
            Transform t = transform;
            t.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 0f) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * t.rotation;
        }
    }

    public class Collider : Component
    {
        bool m_Enabled = true;
        /// <summary>Bumped whenever the collider leaves the simulation (disabled, deactivated, destroyed): its contacts are dropped.</summary>
        [NonSerialized] internal int m_Gen;

        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled != value) { m_Enabled = value; if (!value) m_Gen++; } }
        }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal bool IsLive => m_Enabled && !m_Destroyed && gameObject.IsLive;
        /// <summary>
        /// Every collider other than BoxCollider, MeshCollider included, is a unit box scaled by
        /// its object. In Unity, a MeshCollider takes its mesh's shape.
        /// </summary>
        internal virtual Vector3 LocalSize => Vector3.one;
        /// <summary>The box's axes, the object's right, up and forward, each half the box's size long.</summary>
        internal Vector3[] WorldHalfAxes
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, LocalSize) * 0.5f;
                Quaternion r = transform.rotation;
                return new[] { r * Vector3.right * Math.Abs(s.x), r * Vector3.up * Math.Abs(s.y), r * Vector3.forward * Math.Abs(s.z) };
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalSize => size;
    }

    public class MeshCollider : Collider { }

    public static class Physics
    {
        internal sealed class Contact { internal Collider a, b; internal int genA, genB; }
        internal static readonly Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

        /// <summary>One physics step: bodies move, then overlaps that began or ended send trigger messages.</summary>
        internal static void Step(float dt)
        {
            foreach (var rb in Engine.bodies.ToArray())
                if (!rb.m_Destroyed && rb.gameObject.IsLive) rb.Step(dt);

            var live = Engine.colliders.FindAll(c => c.IsLive);
            int n = live.Count;
            var center = new Vector3[n]; var half = new Vector3[n][]; var body = new Rigidbody[n];
            for (int i = 0; i < n; i++) { center[i] = live[i].transform.position; half[i] = live[i].WorldHalfAxes; body[i] = live[i].attachedRigidbody; }

            var overlapping = new HashSet<long>();
            var enters = new List<(Collider, Collider)>();
            // Every overlapping pair gets OnTriggerEnter and OnTriggerExit, whether or not either
            // collider is a trigger or has a Rigidbody, and OnTriggerStay is never sent. Unity
            // sends trigger messages only when the pair has a trigger and a Rigidbody, and it also
            // sends OnTriggerStay.
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject || (body[i] != null && body[i] == body[j])) continue;
                    if (!Overlap(center[i] - center[j], half[i], half[j])) continue;
                    long key = Key(a, b);
                    overlapping.Add(key);
                    if (contacts.TryGetValue(key, out var c) && c.a.m_Gen == c.genA && c.b.m_Gen == c.genB) continue;
                    contacts[key] = new Contact { a = a, b = b, genA = a.m_Gen, genB = b.m_Gen };
                    enters.Add((a, b));
                }

            var exits = new List<(Collider, Collider)>();
            foreach (var key in new List<long>(contacts.Keys))
            {
                if (overlapping.Contains(key)) continue;
                var c = contacts[key];
                contacts.Remove(key);
                if (c.a.IsLive && c.b.IsLive && c.a.m_Gen == c.genA && c.b.m_Gen == c.genB) exits.Add((c.a, c.b));
            }

            foreach (var (a, b) in enters) { Send(a, b, "OnTriggerEnter"); Send(b, a, "OnTriggerEnter"); }
            foreach (var (a, b) in exits) { Send(a, b, "OnTriggerExit"); Send(b, a, "OnTriggerExit"); }
        }

        /// <summary>Boxes d apart overlap when no axis parts them: a face of either, or a crossing of their edges.</summary>
        static bool Overlap(Vector3 d, Vector3[] a, Vector3[] b)
        {
            for (int k = 0; k < 15; k++)
            {
                Vector3 l = k < 3 ? a[k] : k < 6 ? b[k - 3] : Vector3.Cross(a[k / 3 - 2], b[k % 3]);
                float r = 0;
                for (int i = 0; i < 3; i++) r += Math.Abs(Vector3.Dot(a[i], l)) + Math.Abs(Vector3.Dot(b[i], l));
                if (l.sqrMagnitude > 1e-12f && Math.Abs(Vector3.Dot(d, l)) >= r) return false;
            }
            return true;
        }

        static long Key(Collider a, Collider b) => ((long)Math.Min(a.m_Id, b.m_Id) << 32) | (uint)Math.Max(a.m_Id, b.m_Id);

        /// <summary>To the collider's object and, if its Rigidbody sits on an object above, to that one too; each gets the other collider.</summary>
        static void Send(Collider self, Collider other, string message)
        {
            if (self.m_Destroyed || other.m_Destroyed) return;
            Deliver(self.gameObject, other, message);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Deliver(rb.gameObject, other, message);
        }

        static void Deliver(GameObject receiver, Collider other, string message)
        {
            foreach (var c in receiver.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Live && !mb.m_Destroyed) Messages.Call(mb, message, other);
        }
    }
}
