// Stand-in for the Unity engine's physics and terrain, plain and written from the game's calls:
// a Rigidbody moves by its velocity each step unless its sphere colliders would then overlap a solid
// collider outside its own hierarchy; trigger entry reaches both objects' scripts once; rays hit the terrain.
// Gravity, forces, friction, wheel dynamics and mesh colliders are left out.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 centerOfMass;
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }

        internal bool Overlaps(SphereCollider other)
        {
            return Vector3.Distance(WorldCenter, other.WorldCenter) < WorldRadius + other.WorldRadius;
        }
    }

    public struct JointSpring
    {
        public float spring, damper, targetPosition;
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
        public JointSpring suspensionSpring;
        // each wheel carries its share of its body's mass
        public float sprungMass
        {
            get { Rigidbody body = GetComponentInParent<Rigidbody>(); return body ? body.mass / body.GetComponentsInChildren<WheelCollider>().Length : 0; }
        }
        public float forceAppPointDistance;
        public float suspensionDistance = 0.3f;
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

        internal static void Step(float dt)
        {
            List<SphereCollider> spheres = new List<SphereCollider>();
            foreach (SphereCollider c in Object.FindObjectsOfType<SphereCollider>())
                if (c.enabled) spheres.Add(c);
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.velocity == Vector3.zero) continue;
                Transform t = body.transform;
                Vector3 from = t.position;
                t.position = from + body.velocity * dt;
                foreach (SphereCollider mine in body.GetComponentsInChildren<SphereCollider>())
                    foreach (SphereCollider other in spheres)
                        if (mine.enabled && !mine.isTrigger && !other.isTrigger && other.transform.root != t.root && mine.Overlaps(other))
                        {
                            t.position = from;
                            body.velocity = Vector3.zero;
                        }
            }
            int n = spheres.Count;
            Vector3[] centers = new Vector3[n];
            float[] radii = new float[n];
            for (int i = 0; i < n; i++) { centers[i] = spheres[i].WorldCenter; radii[i] = spheres[i].WorldRadius; }
            HashSet<(SphereCollider, SphereCollider)> now = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < n; i++)
            {
                SphereCollider trigger = spheres[i];
                if (!trigger.isTrigger) continue;
                for (int j = 0; j < n; j++)
                {
                    SphereCollider other = spheres[j];
                    if (i == j || Vector3.Distance(centers[i], centers[j]) >= radii[i] + radii[j] || other.gameObject == trigger.gameObject) continue;
                    now.Add((trigger, other));
                    if (touching.Contains((trigger, other)) || now.Contains((other, trigger))) continue;
                    // Any overlap with a trigger sends the message here; Unity sends trigger
                    // messages only when at least one of the two objects has a Rigidbody.
                    foreach (Component c in trigger.gameObject.components.ToArray()) EngineLoop.Send(c, "OnTriggerEnter", other);
                    foreach (Component c in other.gameObject.components.ToArray()) EngineLoop.Send(c, "OnTriggerEnter", trigger);
                }
            }
            touching = now;
        }

        // hits the surface of the active terrains along the ray
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            foreach (Terrain terrain in Object.FindObjectsOfType<Terrain>())
            {
                float last = 0;
                // Points are sampled every 0.25 units and no farther than 5000, and the first
                // terrain in search order whose surface is crossed wins, so the hit is neither
                // exact nor surely the nearest; Unity's ray finds the nearest hit on any collider.
                for (float d = 0; d <= Math.Min(maxDistance, 5000f); d += 0.25f)
                {
                    Vector3 p = origin + dir * d;
                    if (!terrain.Contains(p)) continue;
                    float above = p.y - terrain.transform.position.y - terrain.SampleHeight(p);
                    if (d > 0 && (above >= 0) != (last >= 0))
                    {
                        hitInfo.point = new Vector3(p.x, terrain.transform.position.y + terrain.SampleHeight(p), p.z);
                        return true;
                    }
                    last = above;
                }
            }
            return false;
        }
    }

    public class TerrainData
    {
        public Vector3 size = new Vector3(1000, 100, 1000);
        public float[,] heights;
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData = new TerrainData();
        public int heightmapMaximumLOD;

        public static Terrain activeTerrain { get { return Object.FindObjectOfType<Terrain>(); } }

        internal bool Contains(Vector3 p)
        {
            Vector3 o = transform.position;
            return p.x >= o.x && p.z >= o.z && p.x <= o.x + terrainData.size.x && p.z <= o.z + terrainData.size.z;
        }

        // the height grid's nearest sample, relative to the terrain's position
        public float SampleHeight(Vector3 worldPosition)
        {
            float[,] h = terrainData.heights;
            if (h == null) return 0;
            Vector3 o = transform.position;
            int gx = Mathf.Clamp((int)Math.Round((worldPosition.x - o.x) / terrainData.size.x * (h.GetLength(1) - 1)), 0, h.GetLength(1) - 1);
            int gz = Mathf.Clamp((int)Math.Round((worldPosition.z - o.z) / terrainData.size.z * (h.GetLength(0) - 1)), 0, h.GetLength(0) - 1);
            return h[gz, gx] * terrainData.size.y;
        }
    }
}
