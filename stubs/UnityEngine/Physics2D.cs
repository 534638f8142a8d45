// Stand-in for Unity's 2D physics, triggers only: circle colliders. Each Tick (before Update), every
// pair of enabled colliders on active objects, at least one a trigger, touches when the distance
// between their centres (the objects' positions) is at most the sum of their radii (scaled by the
// larger |lossy scale| of x and y). When a pair starts touching, both objects'
// scripts get OnTriggerEnter2D(other). A pair whose collider is disabled or whose object is
// deactivated is forgotten, so re-enabling while touching enters again.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual float WorldRadius => 0f;
        internal Vector2 WorldCenter => transform.position;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float WorldRadius
        {
            get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }
    }

    public static class Physics2D
    {
        private static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        internal static void Reset() => touching.Clear();

        internal static void Step()
        {
            var colliders = new List<Collider2D>();
            foreach (var go in Engine.SceneObjects())
                if (Engine.IsLive(go))
                    foreach (var c in go.components)
                        if (c is Collider2D col && Live(col)) colliders.Add(col);
            var now = new HashSet<(int, int)>();
            var enters = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (Vector2.Distance(a.WorldCenter, b.WorldCenter) > a.WorldRadius + b.WorldRadius) continue;
                    var key = (a.GetInstanceID(), b.GetInstanceID());
                    now.Add(key);
                    if (!touching.Contains(key)) enters.Add((a, b));
                }
            }
            touching = now;
            foreach (var (a, b) in enters)
            {
                if (Live(a) && Live(b)) Send(a, b);
                if (Live(a) && Live(b)) Send(b, a);
            }
        }

        private static bool Live(Collider2D c) => !c.destroyed && c.enabledField && Engine.IsLive(c.go);

        private static void Send(Collider2D self, Collider2D other)
        {
            foreach (var c in self.go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Engine.Call(mb, "OnTriggerEnter2D", other);
        }
    }
}
