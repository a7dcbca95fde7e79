// Stand-in for the Unity engine: colliders, ray casts and trigger messages, on world-space boxes and spheres.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity physics for boxes and spheres. Physics.Raycast keeps the nearest hit among
	/// the colliders that the layer mask allows, and SendTriggers tests every pair of live
	/// colliders for overlap and messages both objects' scripts.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

		/// <summary>The world box that this collider's shape fills.</summary>
		internal virtual Bounds WorldBounds { get { return new Bounds(transform.position, Vector3.zero); } }

		/// <summary>The distance along the ray to where it enters the shape; none when it starts inside or misses.</summary>
		internal virtual bool Enter(Ray ray, out float distance)
		{
			Bounds b = WorldBounds;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			distance = 0f;
			if (!Slab(ray.origin.x, ray.direction.x, b.min.x, b.max.x, ref near, ref far)
				|| !Slab(ray.origin.y, ray.direction.y, b.min.y, b.max.y, ref near, ref far)
				|| !Slab(ray.origin.z, ray.direction.z, b.min.z, b.max.z, ref near, ref far)
				|| near > far || near < 0f)
				return false;
			distance = near;
			return true;
		}

		/// <summary>Narrows the ray's span inside the box to one axis' slab; false when the ray runs beside it.</summary>
		static bool Slab(float origin, float direction, float lo, float hi, ref float near, ref float far)
		{
			if (Math.Abs(direction) < 1e-9f)
				return origin >= lo && origin <= hi;
			float t1 = (lo - origin) / direction, t2 = (hi - origin) / direction;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return true;
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!Live || !Enter(ray, out float d) || d > distance)
				return false;
			hitInfo = new RaycastHit { point = ray.origin + ray.direction * d, distance = d, collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }

		internal override Bounds WorldBounds
		{
			get
			{
				// A rotated box is treated as the axis-aligned box around its eight world corners,
				// so ray casts and overlaps can hit its empty corners, unlike Unity's oriented
				// box.
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = center + Vector3.Scale(extents, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f));
					Vector3 p = transform.TransformPoint(corner);
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

		/// <summary>The radius times the largest of the transform's scales.</summary>
		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		internal override Bounds WorldBounds { get { return new Bounds(WorldCenter, Vector3.one * WorldRadius * 2f); } }

		internal override bool Enter(Ray ray, out float distance)
		{
			distance = 0f;
			Vector3 oc = ray.origin - WorldCenter;
			float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), c = Vector3.Dot(oc, oc) - r * r;
			if (c <= 0f)
				return false;
			float disc = b * b - c;
			if (disc < 0f || -b < 0f)
				return false;
			distance = -b - (float)Math.Sqrt(disc);
			return true;
		}
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset()
		{
			touching = new HashSet<(Collider, Collider)>();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			Ray ray = new Ray(origin, direction);
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Engine.colliders)
			{
				if (((1 << c.gameObject.layer) & layerMask) == 0)
					continue;
				if (c.Raycast(ray, out RaycastHit hit, distance) && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, ~(1 << 2));
		}

		static bool Overlap(Collider a, Collider b)
		{
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa != null && sb != null)
				return (sa.WorldCenter - sb.WorldCenter).magnitude < sa.WorldRadius + sb.WorldRadius;
			if (sa != null || sb != null)
			{
				SphereCollider s = sa ?? sb;
				Bounds box = (sa != null ? b : a).WorldBounds;
				Vector3 nearest = Vector3.Min(Vector3.Max(s.WorldCenter, box.min), box.max);
				return (nearest - s.WorldCenter).magnitude < s.WorldRadius;
			}
			Bounds ba = a.WorldBounds, bb = b.WorldBounds;
			return ba.min.x < bb.max.x && bb.min.x < ba.max.x && ba.min.y < bb.max.y && bb.min.y < ba.max.y && ba.min.z < bb.max.z && bb.min.z < ba.max.z;
		}

		/// <summary>After each FixedUpdate: OnTriggerEnter on the first step that a trigger overlaps another collider, OnTriggerStay on every step after, to the scripts of both objects.</summary>
		internal static void SendTriggers()
		{
			List<Collider> live = Engine.colliders.FindAll(c => c.Live);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					// Unity sends trigger messages only when one of the pair has a Rigidbody; this
					// stub needs none, and it never sends OnTriggerExit when a pair stops
					// overlapping.
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !Overlap(a, b))
						continue;
					now.Add((a, b));
					string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
					Send(a, message, b);
					Send(b, message, a);
				}
			}
			touching = now;
		}

		static void Send(Collider to, string message, Collider other)
		{
			if (!to.Live)
				return;
			foreach (Component c in to.gameObject.components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).enabled)
					Engine.Call((MonoBehaviour)c, message, other);
		}
	}
}
