// Part of the Unity engine stand-in: 2D colliders as circles in world space (no physics simulation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's 2D colliders with circles only: queries scan live colliders of active
    /// objects and compare centre distances, with no layers and no simulation.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal Vector2 Center
        {
            get
            {
                Vector3 p = transform.position;
                return new Vector2(p.x + offset.x, p.y + offset.y);
            }
        }

        internal virtual bool ContainsPoint(Vector2 p)
        {
            return false;
        }

        internal virtual bool OverlapsCircle(Vector2 c, float r)
        {
            return false;
        }

        internal bool Live
        {
            get { return !_destroyed && _enabled && _gameObject != null && _gameObject.activeInHierarchy; }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        /// <summary>
        /// The radius is used as set, unlike Unity, which scales a circle collider's radius by its
        /// transform's scale.
        /// </summary>
        internal override bool ContainsPoint(Vector2 p)
        {
            return (p - Center).sqrMagnitude <= radius * radius;
        }

        internal override bool OverlapsCircle(Vector2 c, float r)
        {
            float d = radius + r;
            return (c - Center).sqrMagnitude <= d * d;
        }
    }

    public static class Physics2D
    {
        private static List<Collider2D> Live()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go._components)
                {
                    if (c is Collider2D col && col.Live) list.Add(col);
                }
            }
            return list;
        }

        // Active, enabled colliders overlapping the circle, nearest (centre to centre) first.
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            List<Collider2D> hits = Live().FindAll(c => c.OverlapsCircle(point, radius));
            List<float> dist = hits.ConvertAll(c => (c.Center - point).sqrMagnitude);
            Collider2D[] arr = hits.ToArray();
            Array.Sort(dist.ToArray(), arr);
            return arr;
        }

        // The object the pointer lands on: highest SpriteRenderer.sortingOrder (0 without one), then the newest.
        internal static GameObject HitTest(Vector2 point)
        {
            GameObject best = null;
            int bestOrder = 0;
            foreach (Collider2D c in Live())
            {
                if (!c.ContainsPoint(point)) continue;
                GameObject go = c._gameObject;
                SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
                int order = sr == null ? 0 : sr.sortingOrder;
                if (best == null || order > bestOrder || (order == bestOrder && go._serial > best._serial))
                {
                    best = go;
                    bestOrder = order;
                }
            }
            return best;
        }
    }
}
