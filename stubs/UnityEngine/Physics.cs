// Stand-in for Unity's physics, plainly: colliders are axis-aligned boxes around their objects,
// raycasts and sphere overlaps test those boxes, and a Rigidbody moves by its velocity under gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Gives the collider's own transform even when a Rigidbody sits on a parent object, unlike
    /// Unity, which gives the transform of the hit collider's rigidbody when it has one.
    /// </summary>
    public struct Ray { }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform => collider ? collider.transform : null;
    }

    public class Collision
    {
        public Collider collider;
    }

    public enum ForceMode { Force, Impulse, VelocityChange }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        internal virtual Vector3 HalfSize => Vector3.one * 0.5f;

        internal Vector3 Min => transform.position - Vector3.Scale(HalfSize, transform.lossyScale);
        internal Vector3 Max => transform.position + Vector3.Scale(HalfSize, transform.lossyScale);

        internal bool Moving => GetComponent<Rigidbody>() is Rigidbody body && !body.isKinematic;

        internal bool Overlaps(Collider other)
        {
            Vector3 a = Min, b = Max, c = other.Min, d = other.Max;
            return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y && a.z <= d.z && c.z <= b.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize => size * 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        internal override Vector3 HalfSize => new Vector3(radius, Math.Max(height / 2f, radius), radius);
    }

    public static class Physics
    {
        internal static IEnumerable<Collider> Colliders() =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(origin, direction, out hitInfo, maxDistance, ~(1 << 2));

        // The nearest box the ray enters within maxDistance; a box that holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 dir = direction.normalized;
            foreach (Collider c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float near = 0f, far = maxDistance;
                Vector3 min = c.Min, max = c.Max;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float d = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
                    float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                    float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                    if (Math.Abs(d) < 1e-7f)
                    {
                        far = o < lo || o > hi ? -1f : far;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                bool inside = origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y && origin.z > min.z && origin.z < max.z;
                if (near <= far && !inside && near < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = c, distance = near };
                }
            }
            return hitInfo.collider;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) => Colliders().Where(c =>
        {
            Vector3 min = c.Min, max = c.Max;
            var closest = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
            return Vector3.Distance(closest, position) <= radius;
        }).ToArray();
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;

        // Mass 1: a force acts for one physics step of 0.02 s, an impulse changes the velocity at once.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
            {
                velocity = velocity + (mode == ForceMode.Force ? force * 0.02f : force);
            }
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 away = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float falloff = explosionRadius > 0f ? 1f - away.magnitude / explosionRadius : 1f;
            if (falloff > 0f)
            {
                AddForce(away.normalized * explosionForce * falloff, mode);
            }
        }

        internal override void EngineStep(float deltaTime)
        {
            if (isKinematic)
            {
                return;
            }
            if (useGravity)
            {
                velocity = velocity + new Vector3(0f, -9.81f, 0f) * deltaTime;
            }
            transform.position = transform.position + velocity * deltaTime;
        }
    }
}
