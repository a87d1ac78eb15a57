// Stand-in for the Unity engine's physics, plainly: box and sphere colliders as axis-aligned boxes
// in world space, OnTriggerEnter sent to both sides when two colliders start to overlap and one of
// them has a Rigidbody, and Raycast returning the nearest collider on the ray.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual Bounds WorldBounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds WorldBounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Bounds WorldBounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float d = 2f * radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), new Vector3(d, d, d));
			}
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Nothing here moves a body: useGravity and isKinematic are only stored, and Step never
		/// reads them, while in Unity a non-kinematic body with gravity falls and is pushed by
		/// contacts.
		/// </summary>
		public bool useGravity = true;
		public bool isKinematic;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Live()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in PlayerLoop.SceneObjects())
				if (go.activeInHierarchy)
					foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled) all.Add(c);
			return all;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		/// <summary>Sends OnTriggerEnter to both sides of each pair that started to overlap.</summary>
		internal static void Step()
		{
			List<Collider> all = Live();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					// Pairs where neither side is a trigger are skipped, so OnCollisionEnter is
					// never sent, and OnTriggerStay and OnTriggerExit are never sent either,
					// whereas Unity sends all of these.
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
					if (a.rigidbody == null && b.rigidbody == null) continue;
					if (!Overlap(a.WorldBounds, b.WorldBounds)) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b)) && !touching.Contains((b, a))) entered.Add((a, b));
				}
			}
			touching = now;
			foreach ((Collider a, Collider b) in entered)
			{
				if (a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
					a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
				if (a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
					b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>The nearest collider whose box the ray enters within the distance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = float.MaxValue;
			foreach (Collider c in Live())
			{
				Bounds b = c.WorldBounds;
				float tmin = 0f, tmax = distance;
				bool hit = true;
				for (int axis = 0; axis < 3 && hit; axis++)
				{
					float o = origin[axis], v = d[axis], lo = b.min[axis], hi = b.max[axis];
					if (Mathf.Abs(v) < 1E-06f) { hit = o >= lo && o <= hi; continue; }
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					tmin = Mathf.Max(tmin, t1);
					tmax = Mathf.Min(tmax, t2);
					hit = tmin <= tmax;
				}
				if (hit && tmin < best && tmin > 0f)
				{
					best = tmin;
					hitInfo = new RaycastHit { collider = c, distance = tmin, point = origin + d * tmin };
				}
			}
			return hitInfo.collider != null;
		}
	}
}
