// Stand-in for the Unity engine (written for this project): colliders, ray casts, trigger and mouse messages, camera.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }
        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds;
                var b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
                Vector3 e = local.extents;
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return b;
            }
        }

        /// <summary>Slab test in the collider's own space; distance measured along the world ray.</summary>
        internal bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Bounds local = LocalBounds;
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            // A ray whose origin lies inside the box hits it at distance 0 here. Unity's
            // Physics.Raycast does not report a collider that the ray starts inside.
            float tMin = 0, tMax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float min = local.min[i], max = local.max[i];
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min || o[i] > max) return false;
                    continue;
                }
                float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tMin = Mathf.Max(tMin, t1);
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            if (tMin > maxDistance) return false;
            hit = new RaycastHit { point = ray.GetPoint(tMin), distance = tMin, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        /// <summary>
        /// A mesh collider counts as its mesh's local bounding box for casts and trigger overlap.
        /// Unity tests the mesh's own triangles.
        /// </summary>
        internal override Bounds LocalBounds { get { return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static IEnumerable<Collider> Colliders()
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.Live).ToList();
        }

        static bool Cast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default(RaycastHit);
            bool found = false;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Raycast(ray, maxDistance, out RaycastHit h) && (!found || h.distance < hit.distance))
                {
                    hit = h;
                    found = true;
                }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Cast(new Ray(origin, direction), out RaycastHit hit, maxDistance, layerMask);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray, out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static Collider hovered;

        internal static void TriggerMessages()
        {
            var all = Colliders().ToList();
            var bounds = all.Select(c => c.bounds).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Pairs come from world bounding-box overlap alone and need no Rigidbody.
                    // Unity sends trigger messages only when at least one of the two has a
                    // Rigidbody.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && bounds[i].Intersects(bounds[j]))
                        now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            foreach (var p in now)
            {
                string msg = touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
                Pair(p, msg);
            }
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList())
                if (p.Item1 && p.Item2) Pair(p, "OnTriggerExit");
            touching = now;
        }

        static void Pair((Collider, Collider) p, string msg)
        {
            if (p.Item1.Live && p.Item2.Live) Engine.SendToObject(p.Item1.gameObject, msg, p.Item2);
            if (p.Item1.Live && p.Item2.Live) Engine.SendToObject(p.Item2.gameObject, msg, p.Item1);
        }

        /// <summary>
        /// Only OnMouseExit and OnMouseDown (left button) are sent here. Unity also sends
        /// OnMouseEnter, OnMouseOver, OnMouseUp and OnMouseDrag.
        /// </summary>
        internal static void MouseMessages()
        {
            Collider over = null;
            Camera cam = Camera.main;
            if (cam != null && Cast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, float.MaxValue, DefaultRaycastLayers))
                over = hit.collider;
            if (hovered && hovered != over) Engine.SendToObject(hovered.gameObject, "OnMouseExit", null);
            hovered = over;
            if (over != null && Input.GetMouseButtonDown(0)) Engine.SendToObject(over.gameObject, "OnMouseDown", null);
        }

        internal static void Reset()
        {
            touching.Clear();
            hovered = null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public Color backgroundColor;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                return Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                    .SelectMany(g => g.components).OfType<Camera>().FirstOrDefault(c => c.enabled && !c.destroyed);
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
            float w = h * aspect;
            return new Vector3((v.x / w + 1) / 2, (v.y / h + 1) / 2, v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (position.x / Screen.width * 2 - 1) * h * aspect;
            float y = (position.y / Screen.height * 2 - 1) * h;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
        /// <summary>
        /// Render draws nothing here, unlike Unity, which renders the camera's view.
        /// </summary>
        public void Render() { }
    }
}
