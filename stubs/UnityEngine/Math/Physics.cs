// Stand-in for UnityEngine.Physics and Collider (Unity engine): no physics engine; raycasts are real
// against the enabled colliders of active objects, each hit on its world-space bounds (axis-aligned box
// from the transform). Hits are sorted nearest first; a layer mask filters on GameObject.layer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2,
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool queriesHitTriggers { get; set; } = true;

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            bool triggers = queryTriggerInteraction == QueryTriggerInteraction.Collide
                || (queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c == null || !c.enabled || !c.gameObject.activeInHierarchy || (c.isTrigger && !triggers))
                {
                    continue;
                }
                if (((1 << c.gameObject.layer) & layerMask) == 0)
                {
                    continue;
                }
                RaycastHit hit;
                // A ray that starts inside a collider's box hits it at distance 0 here, while
                // Unity's Physics raycasts do not detect colliders that contain the ray's origin.
                if (c.Raycast(ray, out hit, maxDistance))
                {
                    hits.Add(hit);
                }
            }
            // Unity does not promise any order for RaycastAll results; this sort by distance is
            // specific to the stub.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // World-space axis-aligned box around the local box (center, size), through the transform.
        internal Bounds WorldBox(Vector3 center, Vector3 size)
        {
            Transform t = transform;
            Vector3 e = size * 0.5f;
            Bounds b = new Bounds(t.TransformPoint(center - e), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z);
                b.Encapsulate(t.TransformPoint(center + corner));
            }
            return b;
        }

        /// <summary>
        /// The base collider counts as a unit cube centred on its object, while in Unity bounds is
        /// the world-space box of the collider's real shape.
        /// </summary>
        public virtual Bounds bounds => WorldBox(Vector3.zero, Vector3.one);

        public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Bounds b = bounds;
            float d;
            if (!b.IntersectRay(ray, out d) || d > maxDistance)
            {
                return false;
            }
            Vector3 p = ray.GetPoint(d);
            Vector3 rel = p - b.center;
            Vector3 e = b.extents;
            int axis = 0;
            float best = -1f;
            for (int i = 0; i < 3; i++)
            {
                float r = e[i] > 0f ? Math.Abs(rel[i]) / e[i] : 0f;
                if (r > best)
                {
                    best = r;
                    axis = i;
                }
            }
            Vector3 n = Vector3.zero;
            n[axis] = rel[axis] >= 0f ? 1f : -1f;
            hitInfo = new RaycastHit { point = p, normal = n, distance = d, collider = this };
            return true;
        }
    }
}
