// Stand-in for the Unity engine: colliders as axis-aligned boxes, bodies that solid colliders
// stop, and trigger events. No gravity, forces or collision response; velocities are only stored.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>The collider's extent before its object's scale.</summary>
        internal virtual Vector3 size => new Vector3(1, 1, 1);

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>True when this box, moved by offset, overlaps the other; touching is not overlapping.</summary>
        internal bool Overlaps(Collider other, Vector3 offset)
        {
            Vector3 d = other.transform.position - transform.position - offset;
            Vector3 reach = (Extent(this) + Extent(other)) / 2f;
            return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
        }

        static Vector3 Extent(Collider c)
        {
            Vector3 e = Vector3.Scale(c.size, c.transform.lossyScale);
            return new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z));
        }

        /// <summary>Enabled colliders on active objects.</summary>
        internal static List<Collider> Live() =>
            Object.FindObjectsByType<Collider>(FindObjectsSortMode.None).Where(c => c.enabled).ToList();
    }

    /// <summary>A unit box.</summary>
    public class BoxCollider : Collider { }

    /// <summary>Radius 0.5, height 2, bounded by its box.</summary>
    public class CapsuleCollider : Collider
    {
        internal override Vector3 size => new Vector3(1, 2, 1);
    }

    [Flags]
    public enum RigidbodyConstraints { FreezeRotationX = 16, FreezeRotationZ = 64 }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 linearVelocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public Vector3 position => transform.position;

        /// <summary>
        /// Refused when the body's solid colliders would overlap a solid collider of another body
        /// that they do not overlap already.
        /// </summary>
        public void MovePosition(Vector3 target)
        {
            Vector3 offset = target - position;
            var live = Collider.Live();
            var own = live.Where(c => !c.isTrigger && c.attachedRigidbody == this).ToList();
            bool blocked = live.Any(o => !o.isTrigger && o.attachedRigidbody != this
                && own.Any(c => c.Overlaps(o, offset) && !c.Overlaps(o, Vector3.zero)));
            if (!blocked) transform.position = target;
        }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Sends OnTriggerEnter and OnTriggerExit to both objects of each pair that starts or stops
        /// overlapping, where one is a trigger and one has a body.
        /// </summary>
        internal static void Step()
        {
            var live = Collider.Live();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((a.isTrigger || b.isTrigger) && (ra != null || rb != null) && ra != rb
                        && a.Overlaps(b, Vector3.zero))
                        now.Add((a, b));
                }
            foreach (var pair in now.Where(p => !touching.Contains(p))) Send(pair, "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p))) Send(pair, "OnTriggerExit");
            touching = now;
        }

        static void Send((Collider a, Collider b) pair, string message)
        {
            foreach (var mb in pair.a.gameObject.components.OfType<MonoBehaviour>().ToList()) mb.Send(message, pair.b);
            foreach (var mb in pair.b.gameObject.components.OfType<MonoBehaviour>().ToList()) mb.Send(message, pair.a);
        }
    }
}
