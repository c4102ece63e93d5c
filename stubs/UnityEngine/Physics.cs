// Stand-in for Unity: colliders as axis-aligned boxes around their object's position, rays and
// spheres cast against them, rigid bodies that drift and slow down, and a NavMeshAgent that walks
// straight to its destination, up to its stopping distance (no nav mesh), and throws once destroyed,
// as Unity does. Engine.Frame moves them.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 Offset => Vector3.zero;

        internal virtual Vector3 Extent => Vector3.zero;

        internal Vector3 Min => transform.position + Offset - Extent;

        internal Vector3 Max => transform.position + Offset + Extent;

        internal bool Overlaps(Collider other)
        {
            for (int i = 0; i < 3; i++)
            {
                if (Min[i] > other.Max[i] || other.Min[i] > Max[i])
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 Offset => center;

        internal override Vector3 Extent => size / 2;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;

        internal override Vector3 Offset => center;

        internal override Vector3 Extent => new Vector3(radius, Math.Max(height / 2, radius), radius);
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }

    public enum ForceMode
    {
        Impulse = 1
    }

    /// <summary>Unconstrained bodies move by velocity; there is no gravity, as there is no ground.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
        public bool useGravity = true;

        /// <summary>The mass is 1, so an impulse adds itself to the velocity.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    /// <summary>Only enabled, non-trigger colliders of active objects on a layer in the mask count.</summary>
    public static class Physics
    {
        static Collider[] Solid(int layerMask)
        {
            return Engine.Active<Collider>().Where(c => c.enabled && !c.isTrigger && (layerMask & 1 << c.gameObject.layer) != 0).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Raycast(origin, direction, out RaycastHit _, maxDistance, layerMask);
        }

        /// <summary>The nearest collider the ray enters; one the ray starts inside is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float nearest = maxDistance;
            foreach (Collider c in Solid(layerMask))
            {
                Vector3 min = c.Min, max = c.Max;
                float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (MathF.Abs(d[i]) < 1e-6f)
                    {
                        enter = origin[i] < min[i] || origin[i] > max[i] ? float.PositiveInfinity : enter;
                        continue;
                    }
                    float a = (min[i] - origin[i]) / d[i], b = (max[i] - origin[i]) / d[i];
                    enter = Math.Max(enter, Math.Min(a, b));
                    leave = Math.Min(leave, Math.Max(a, b));
                }
                if (enter >= 0 && enter <= leave && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Solid(layerMask).Where(c => Vector3.Distance(position, new Vector3(
                Math.Clamp(position.x, c.Min.x, c.Max.x),
                Math.Clamp(position.y, c.Min.y, c.Max.y),
                Math.Clamp(position.z, c.Min.z, c.Max.z))) <= radius).ToArray();
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3 target;
        bool hasPath;

        public Vector3 destination
        {
            get => Live.hasPath ? target : transform.position;
            set
            {
                Live.target = value;
                hasPath = true;
            }
        }

        public Vector3 steeringTarget => destination;

        NavMeshAgent Live => destroyed ? throw new InvalidOperationException("The NavMeshAgent has been destroyed but is still used.") : this;

        internal void Walk(float deltaTime)
        {
            Vector3 way = destination - transform.position;
            float step = Math.Min(speed * deltaTime, way.magnitude - stoppingDistance);
            if (step > 0)
            {
                transform.position += way.normalized * step;
            }
        }
    }
}
