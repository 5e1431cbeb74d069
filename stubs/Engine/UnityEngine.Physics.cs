// Stand-in for the Unity engine's camera and physics (UnityEngine), as far as the game uses them: an
// orthographic camera looking along z, rays against sphere, box and circle colliders, OnMouseDown and
// OnTriggerEnter, OverlapSphere, and rigidbodies that fall and take explosion impulses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal const float ScreenWidth = 720;
        /// <summary>
        /// The screen is fixed at 720 by 1280 pixels here, where Unity uses the real screen size.
        /// </summary>
        internal const float ScreenHeight = 1280;

        /// <summary>
        /// The half-height of the view is fixed at 5 here, where Unity's orthographicSize is a
        /// property that can be set.
        /// </summary>
        private const float orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public float aspect => ScreenWidth * rect.width / (ScreenHeight * rect.height);

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            // The camera's rotation is ignored, so it always looks along +z.
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            return new Vector3((rect.x + v.x * rect.width) * ScreenWidth, (rect.y + v.y * rect.height) * ScreenHeight, v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));

        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 c = transform.position;
            float vx = (s.x / ScreenWidth - rect.x) / rect.width;
            float vy = (s.y / ScreenHeight - rect.y) / rect.height;
            return new Ray { origin = new Vector3(c.x + (vx - 0.5f) * 2 * orthographicSize * aspect, c.y + (vy - 0.5f) * 2 * orthographicSize, c.z) };
        }
    }

    /// <summary>
    /// Rays always run along +z, as from the orthographic camera.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Collider collider;
        /// <summary>
        /// This throws when nothing was hit and never gives a rigidbody's transform, where Unity
        /// gives null or the transform of the rigidbody that was hit.
        /// </summary>
        public Transform transform => collider.transform;
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual bool Is2D => false;

        internal Vector3 Center => transform.position;

        internal virtual Vector2 HalfSize => Vector2.zero;

        internal virtual bool Contains(Vector2 p)
        {
            Vector2 d = p - (Vector2)Center;
            return Math.Abs(d.x) <= HalfSize.x && Math.Abs(d.y) <= HalfSize.y;
        }

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector2 HalfSize => new Vector2(radius, radius);

        internal override bool Contains(Vector2 p) => (p - (Vector2)Center).magnitude() <= radius;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// The transform's scale is not applied, unlike Unity.
        /// </summary>
        internal override Vector2 HalfSize => size / 2;
    }

    /// <summary>
    /// This derives from Collider here, where Unity's CircleCollider2D is a Collider2D, so
    /// OverlapSphere also returns it.
    /// </summary>
    public class CircleCollider2D : Collider
    {
        public float radius = 0.5f;

        internal override bool Is2D => true;

        internal override Vector2 HalfSize => new Vector2(radius, radius);

        internal override bool Contains(Vector2 p) => (p - (Vector2)Center).magnitude() <= radius;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 d = transform.position - (explosionPosition - new Vector3(0, upwardsModifier, 0));
            float distance = d.magnitude;
            if (distance > explosionRadius || distance == 0)
            {
                return;
            }
            // Mass and mode are ignored, so velocity changes by the scaled force directly.
            velocity += d / distance * (explosionForce * (1 - distance / explosionRadius));
        }
    }

    public static class Physics
    {
        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        private static IEnumerable<Collider> Colliders => Object.FindObjectsOfType<Collider>().Where(c => c.enabled);

        /// <summary>
        /// The nearest 3D, non-trigger collider that the ray meets within maxDistance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            Collider found = Colliders
                .Where(c => !c.Is2D && !c.isTrigger && c.Contains(ray.origin) && c.Center.z - ray.origin.z <= maxDistance)
                .OrderBy(c => c.Center.z).FirstOrDefault();
            hit = new RaycastHit { collider = found };
            return found != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders.Where(c => (c.Center - position).magnitude <= radius + c.HalfSize.x).ToArray();
        }

        /// <summary>
        /// The collider, 2D or 3D, under a screen point as the main camera sees it.
        /// </summary>
        internal static Collider ColliderAt(Vector3 screenPoint, bool withTriggers)
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                return null;
            }
            Vector3 origin = camera.ScreenPointToRay(screenPoint).origin;
            return Colliders.Where(c => c.Contains(origin) && (withTriggers || !c.isTrigger)).OrderBy(c => c.Center.z).FirstOrDefault();
        }

        internal static void Clear()
        {
            touching.Clear();
        }

        /// <summary>
        /// Moves the rigidbodies, then sends OnTriggerEnter to both sides of each pair that starts to
        /// overlap a trigger. A collider that an earlier callback disabled or deactivated has left the
        /// scene and takes no part in the pairs after it.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.useGravity)
                {
                    body.velocity += new Vector3(0, -9.81f * Time.deltaTime, 0);
                }
                body.transform.position += body.velocity * Time.deltaTime;
            }
            List<Collider> all = Colliders.Where(c => !c.Is2D).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in all.Where(c => c.isTrigger))
            {
                // Neither side needs a rigidbody, unlike Unity, and no OnTriggerStay or
                // OnTriggerExit is ever sent.
                foreach (Collider other in all.Where(c => c != trigger && InScene(trigger) && InScene(c) && Overlap(trigger, c)))
                {
                    now.Add((trigger, other));
                    if (!touching.Contains((trigger, other)))
                    {
                        EngineLoop.SendAll(trigger.gameObject, "OnTriggerEnter", other);
                        EngineLoop.SendAll(other.gameObject, "OnTriggerEnter", trigger);
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        private static bool InScene(Collider c) => c.enabled && c.gameObject.IsLive && c.gameObject.activeInHierarchy;

        private static bool Overlap(Collider a, Collider b)
        {
            Vector2 d = a.Center - b.Center;
            return Math.Abs(d.x) <= a.HalfSize.x + b.HalfSize.x && Math.Abs(d.y) <= a.HalfSize.y + b.HalfSize.y;
        }

        internal static float magnitude(this Vector2 v) => (float)Math.Sqrt(v.x * v.x + v.y * v.y);
    }
}
