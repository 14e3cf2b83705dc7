// Stand-in for the Unity engine (not Unity's code): a plain world for the game's scripts.
// Colliders are spheres, agents walk straight, and the main camera sees a cone in front of it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }
    public class SphereCollider : Collider { }
    public class CapsuleCollider : Collider { }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Host.Live().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        static bool Related(Transform a, Transform b)
        {
            for (var t = a; t != null; t = t.parent) if (t == b) return true;
            for (var t = b; t != null; t = t.parent) if (t == a) return true;
            return false;
        }

        /// <summary>Sends the enter messages for each pair of colliders that began to overlap since the last frame.</summary>
        internal static void Step()
        {
            var all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Any two overlapping colliders meet here with no Rigidbody needed, unlike
                    // Unity, where a contact needs a Rigidbody on at least one side.
                    if (Related(a.transform, b.transform) || Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger) { Host.Send(a.gameObject, "OnTriggerEnter", b); Host.Send(b.gameObject, "OnTriggerEnter", a); }
                    else
                    {
                        Host.Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                        Host.Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            // Only enter messages are sent, unlike Unity, which also sends the Stay and Exit forms
            // of OnTrigger and OnCollision.
            touching = now;
        }

        /// <summary>The nearest collider the ray enters within maxDistance; colliders holding the origin are passed over.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var dir = direction.normalized;
            float best = maxDistance;
            foreach (var c in Colliders())
            {
                var toCenter = c.transform.position - origin;
                if (toCenter.magnitude <= c.radius) continue;
                float along = Vector3.Dot(toCenter, dir);
                float miss2 = toCenter.magnitude * toCenter.magnitude - along * along;
                if (along < 0 || miss2 > c.radius * c.radius) continue;
                float t = along - (float)Math.Sqrt(c.radius * c.radius - miss2);
                if (t <= best) { best = t; hitInfo = new RaycastHit { collider = c }; }
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main => Host.Live().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        /// <summary>Pixels from the bottom left, with z the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float scale = Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360) / Math.Max(local.z, 1e-3f);
            return new Vector3(Screen.width / 2f + local.x * scale, Screen.height / 2f + local.y * scale, local.z);
        }

        internal bool Sees(Vector3 position)
        {
            var p = WorldToScreenPoint(position);
            return p.z > 0.01f && p.z < 1000 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
        }
    }

    /// <summary>Draws nothing; sends OnBecameVisible / OnBecameInvisible as the main camera's view takes it in or loses it.</summary>
    public class Renderer : Behaviour
    {
        bool visible;
        internal override void EngineTick()
        {
            var cam = Camera.main;
            bool now = cam && cam.Sees(transform.position);
            if (now != visible) { visible = now; Host.Send(gameObject, now ? "OnBecameVisible" : "OnBecameInvisible", null); }
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks its object straight toward the destination at speed, facing the way it goes.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        Vector3? destination;

        public bool SetDestination(Vector3 target) { destination = target; return true; }
        public void Resume() => isStopped = false;

        public Vector3 desiredVelocity
        {
            get
            {
                if (isStopped || destination == null) return Vector3.zero;
                var to = destination.Value - transform.position;
                return to.magnitude < 0.01f ? Vector3.zero : to.normalized * speed;
            }
        }

        internal override void EngineTick()
        {
            var velocity = desiredVelocity;
            if (velocity.magnitude == 0 || Time.deltaTime == 0) return;
            var to = destination.Value - transform.position;
            // The agent moves at full speed from its first frame and stops dead on arrival, unlike
            // Unity, whose agent accelerates and by default brakes as it nears the destination.
            float step = speed * Time.deltaTime;
            transform.position = step >= to.magnitude ? destination.Value : transform.position + velocity.normalized * step;
            var flat = new Vector3(to.x, 0, to.z);
            if (flat.magnitude > 0.01f) transform.rotation = Quaternion.LookRotation(flat, Vector3.up);
        }
    }
}
