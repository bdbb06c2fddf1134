// Stand-in for the Unity engine: plain physics, colliders as boxes from position and scale; triggers and ray casts.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		internal virtual Vector3 Center => Vector3.zero;
		internal virtual Vector3 Size => Vector3.one;
		/// <summary>
		/// Unlike Unity, every collider here is an axis-aligned box built from position, lossy
		/// scale, center and size: rotation is ignored and a sphere becomes its bounding cube.
		/// </summary>
		internal void Box(out Vector3 min, out Vector3 max) {
			Transform t = go.tr;
			Vector3 s = t.lossyScale, c = t.position + Vector3.Scale(s, Center), h = Vector3.Scale(s, Size) * 0.5f;
			h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
			min = c - h;
			max = c + h;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 Center => center;
		internal override Vector3 Size => size;
	}

	public class SphereCollider : Collider {
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Vector3 Center => center;
		internal override Vector3 Size => Vector3.one * (2 * radius);
	}

	public struct RaycastHit {
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics {
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Clear() { touching.Clear(); }

		static List<Collider> Active() {
			var list = new List<Collider>();
			foreach (Component c in Engine.all) if (c is Collider k && k.enabled && !k.destroyed && Engine.Live(k.go)) list.Add(k);
			return list;
		}

		// OnTriggerEnter goes once to both objects when a pair with a trigger in it starts to overlap.
		internal static void Step() {
			// Unlike Unity, no Rigidbody is needed for a trigger pair, and only OnTriggerEnter is
			// sent, never OnTriggerStay or OnTriggerExit.
			List<Collider> list = Active();
			var now = new HashSet<(Collider, Collider)>();
			var min = new Vector3[list.Count];
			var max = new Vector3[list.Count];
			for (int i = 0; i < list.Count; i++) list[i].Box(out min[i], out max[i]);
			for (int i = 0; i < list.Count; i++) {
				for (int j = i + 1; j < list.Count; j++) {
					if (!list[i].isTrigger && !list[j].isTrigger) continue;
					if (min[i].x < max[j].x && min[j].x < max[i].x && min[i].y < max[j].y && min[j].y < max[i].y && min[i].z < max[j].z && min[j].z < max[i].z) {
						now.Add((list[i], list[j]));
					}
				}
			}
			foreach ((Collider a, Collider b) in now) {
				if (touching.Contains((a, b))) continue;
				Tell(a.go, b);
				Tell(b.go, a);
			}
			touching = now;
		}
		static void Tell(GameObject g, Collider other) {
			if (g.destroyed) return;
			foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour m && !m.destroyed && m.awoken) Engine.Send(m, "OnTriggerEnter", other);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity) {
			Vector3 d = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (Collider c in Active()) {
				c.Box(out Vector3 min, out Vector3 max);
				if (origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y && origin.z >= min.z && origin.z <= max.z) continue;
				float near = 0, far = maxDistance;
				if (Slab(origin.x, d.x, min.x, max.x, ref near, ref far) && Slab(origin.y, d.y, min.y, max.y, ref near, ref far) && Slab(origin.z, d.z, min.z, max.z, ref near, ref far)) {
					hits.Add(new RaycastHit { collider = c, distance = near, point = origin + d * near });
				}
			}
			// Results are sorted nearest first here, while Unity leaves the order of RaycastAll
			// results undefined.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
		static bool Slab(float o, float d, float min, float max, ref float near, ref float far) {
			if (d == 0) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}
}
