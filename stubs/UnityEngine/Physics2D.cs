// Part of a plain stand-in for the Unity engine: 2D physics queries, colliders and rigidbodies (no simulation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Overlap and cast queries computed from the enabled colliders of active objects. Shapes are
	// axis-aligned: offset and size are scaled by lossyScale, rotation is ignored.
	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		// Casts with no end are cut here, far beyond any level.
		const float MaxCastDistance = 100000f;

		static IEnumerable<Collider2D> Candidates(int layerMask)
		{
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if (!c.enabled) continue;
				if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
				yield return c;
			}
		}

		static bool CircleHits(Collider2D c, Vector2 point, float radius)
		{
			foreach (Shape2D s in c.WorldShapes())
				if (s.Distance(point) <= radius) return true;
			return false;
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			foreach (Collider2D c in Candidates(layerMask))
				if (CircleHits(c, point, radius)) return c;
			return null;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			var found = new List<Collider2D>();
			foreach (Collider2D c in Candidates(layerMask))
				if (CircleHits(c, point, radius)) found.Add(c);
			return found.ToArray();
		}

		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers)
		{
			int count = 0;
			foreach (Collider2D c in Candidates(layerMask))
			{
				if (count >= results.Length) break;
				if (CircleHits(c, point, radius)) results[count++] = c;
			}
			return count;
		}

		// Sweeps a circle from origin along direction; the nearest collider touched wins.
		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Vector2 dir = direction.sqrMagnitude > 0f ? direction.normalized : Vector2.zero;
			float length = dir == Vector2.zero ? 0f : Mathf.Min(Mathf.Max(distance, 0f), MaxCastDistance);
			RaycastHit2D best = new RaycastHit2D();
			float bestT = float.PositiveInfinity;
			foreach (Collider2D c in Candidates(layerMask))
			{
				foreach (Shape2D s in c.WorldShapes())
				{
					float t = s.FirstTouch(origin, dir, length, radius);
					if (t < bestT)
					{
						bestT = t;
						best = new RaycastHit2D(c);
					}
				}
			}
			return best;
		}

		public static bool IsTouchingLayers(Collider2D collider, int layerMask = AllLayers)
		{
			if (collider == null || !collider.enabled || !collider.gameObject.activeInHierarchy) return false;
			Rigidbody2D body = collider.attachedRigidbody;
			foreach (Collider2D other in Candidates(layerMask))
			{
				if (other == collider) continue;
				// Colliders of one body never touch each other.
				if (body != null && other.attachedRigidbody == body) continue;
				foreach (Shape2D a in collider.WorldShapes())
					foreach (Shape2D b in other.WorldShapes())
						if (a.Overlaps(b)) return true;
			}
			return false;
		}
	}

	// One convex piece of a collider in world space: a box, a circle or a single edge segment.
	internal struct Shape2D
	{
		internal enum Kind { Box, Circle, Segment }

		internal Kind kind;
		internal Vector2 a;      // box/circle centre, or segment start
		internal Vector2 b;      // box half extents, or segment end
		internal float radius;

		internal static Shape2D Box(Vector2 centre, Vector2 half) { return new Shape2D { kind = Kind.Box, a = centre, b = half }; }
		internal static Shape2D Circle(Vector2 centre, float r) { return new Shape2D { kind = Kind.Circle, a = centre, radius = r }; }
		internal static Shape2D Segment(Vector2 from, Vector2 to) { return new Shape2D { kind = Kind.Segment, a = from, b = to }; }

		// The point of the shape nearest to p; p itself when inside.
		internal Vector2 ClosestPoint(Vector2 p)
		{
			switch (kind)
			{
				case Kind.Box:
					return new Vector2(Mathf.Clamp(p.x, a.x - b.x, a.x + b.x), Mathf.Clamp(p.y, a.y - b.y, a.y + b.y));
				case Kind.Circle:
					Vector2 d = p - a;
					return d.magnitude <= radius ? p : a + d.normalized * radius;
				default:
					return SegmentClosest(a, b, p);
			}
		}

		internal float Distance(Vector2 p) { return (p - ClosestPoint(p)).magnitude; }

		static Vector2 SegmentClosest(Vector2 s0, Vector2 s1, Vector2 p)
		{
			Vector2 d = s1 - s0;
			float len2 = d.sqrMagnitude;
			if (len2 <= 0f) return s0;
			float t = Mathf.Clamp01(Vector2.Dot(p - s0, d) / len2);
			return s0 + d * t;
		}

		internal bool Overlaps(Shape2D o)
		{
			if (kind == Kind.Circle) return o.Distance(a) <= radius;
			if (o.kind == Kind.Circle) return Distance(o.a) <= o.radius;
			if (kind == Kind.Box && o.kind == Kind.Box)
				return Mathf.Abs(a.x - o.a.x) <= b.x + o.b.x && Mathf.Abs(a.y - o.a.y) <= b.y + o.b.y;
			if (kind == Kind.Box) return SegmentTouchesBox(o.a, o.b, a, b);
			if (o.kind == Kind.Box) return SegmentTouchesBox(a, b, o.a, o.b);
			return SegmentsTouch(a, b, o.a, o.b);
		}

		// Clips the segment against the box's slabs.
		static bool SegmentTouchesBox(Vector2 s0, Vector2 s1, Vector2 centre, Vector2 half)
		{
			float t0 = 0f, t1 = 1f;
			Vector2 d = s1 - s0;
			for (int axis = 0; axis < 2; axis++)
			{
				float start = axis == 0 ? s0.x : s0.y;
				float delta = axis == 0 ? d.x : d.y;
				float min = (axis == 0 ? centre.x - half.x : centre.y - half.y);
				float max = (axis == 0 ? centre.x + half.x : centre.y + half.y);
				if (Mathf.Abs(delta) < 1e-9f)
				{
					if (start < min || start > max) return false;
					continue;
				}
				float ta = (min - start) / delta, tb = (max - start) / delta;
				if (ta > tb) { float tmp = ta; ta = tb; tb = tmp; }
				t0 = Mathf.Max(t0, ta);
				t1 = Mathf.Min(t1, tb);
				if (t0 > t1) return false;
			}
			return true;
		}

		static float Cross(Vector2 o, Vector2 p, Vector2 q) { return (p.x - o.x) * (q.y - o.y) - (p.y - o.y) * (q.x - o.x); }

		static bool SegmentsTouch(Vector2 p0, Vector2 p1, Vector2 q0, Vector2 q1)
		{
			float d1 = Cross(q0, q1, p0), d2 = Cross(q0, q1, p1), d3 = Cross(p0, p1, q0), d4 = Cross(p0, p1, q1);
			if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0))) return true;
			// Touching ends and collinear overlaps.
			const float eps = 1e-6f;
			return (SegmentClosest(q0, q1, p0) - p0).magnitude <= eps || (SegmentClosest(q0, q1, p1) - p1).magnitude <= eps
				|| (SegmentClosest(p0, p1, q0) - q0).magnitude <= eps || (SegmentClosest(p0, p1, q1) - q1).magnitude <= eps;
		}

		// The smallest t in [0, length] at which a circle of radius r centred at origin + dir * t
		// touches the shape, or +infinity. The distance to a convex shape is convex along a line, so
		// a ternary search finds its minimum and a bisection the first touch before it.
		internal float FirstTouch(Vector2 origin, Vector2 dir, float length, float r)
		{
			if (Distance(origin) <= r) return 0f;
			if (length <= 0f) return float.PositiveInfinity;
			float lo = 0f, hi = length;
			for (int i = 0; i < 100; i++)
			{
				float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
				if (Distance(origin + dir * m1) <= Distance(origin + dir * m2)) hi = m2; else lo = m1;
			}
			float tMin = (lo + hi) * 0.5f;
			if (Distance(origin + dir * tMin) > r) return float.PositiveInfinity;
			lo = 0f; hi = tMin;
			for (int i = 0; i < 100; i++)
			{
				float mid = (lo + hi) * 0.5f;
				if (Distance(origin + dir * mid) <= r) hi = mid; else lo = mid;
			}
			return hi;
		}
	}

	public struct RaycastHit2D
	{
		Collider2D hitCollider;

		internal RaycastHit2D(Collider2D collider) { hitCollider = collider; }

		public Collider2D collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
	}

	public class PhysicsMaterial2D : Object
	{
		public PhysicsMaterial2D() { }
		public PhysicsMaterial2D(string name) { this.name = name; }
	}

	// Not abstract, so a RequireComponent(typeof(Collider2D)) can be met; a bare one has no shape.
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public PhysicsMaterial2D sharedMaterial;

		// The body on this object or the nearest parent, as in Unity.
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		internal Vector2 Scale()
		{
			Vector3 s = transform.lossyScale;
			return new Vector2(s.x, s.y);
		}

		internal Vector2 WorldPoint(Vector2 local)
		{
			Vector2 s = Scale();
			Vector3 p = transform.position;
			return new Vector2(p.x + local.x * s.x, p.y + local.y * s.y);
		}

		internal virtual Shape2D[] WorldShapes() { return new Shape2D[0]; }

		public Bounds bounds
		{
			get
			{
				Shape2D[] shapes = WorldShapes();
				float minX = float.PositiveInfinity, minY = float.PositiveInfinity;
				float maxX = float.NegativeInfinity, maxY = float.NegativeInfinity;
				foreach (Shape2D s in shapes)
				{
					Vector2 lo, hi;
					if (s.kind == Shape2D.Kind.Box) { lo = s.a - s.b; hi = s.a + s.b; }
					else if (s.kind == Shape2D.Kind.Circle) { lo = s.a - new Vector2(s.radius, s.radius); hi = s.a + new Vector2(s.radius, s.radius); }
					else { lo = Vector2.Min(s.a, s.b); hi = Vector2.Max(s.a, s.b); }
					minX = Mathf.Min(minX, lo.x); minY = Mathf.Min(minY, lo.y);
					maxX = Mathf.Max(maxX, hi.x); maxY = Mathf.Max(maxY, hi.y);
				}
				float z = transform.position.z;
				if (shapes.Length == 0) return new Bounds(new Vector3(transform.position.x, transform.position.y, z), Vector3.zero);
				return new Bounds(new Vector3((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, z), new Vector3(maxX - minX, maxY - minY, 0f));
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal override Shape2D[] WorldShapes()
		{
			Vector2 s = Scale();
			Vector2 half = new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) * 0.5f;
			return new[] { Shape2D.Box(WorldPoint(offset), half) };
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Shape2D[] WorldShapes()
		{
			Vector2 s = Scale();
			return new[] { Shape2D.Circle(WorldPoint(offset), radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y))) };
		}
	}

	public class EdgeCollider2D : Collider2D
	{
		Vector2[] edgePoints = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

		public Vector2[] points
		{
			get { return (Vector2[])edgePoints.Clone(); }
			set
			{
				// Unity keeps the old points when given fewer than two.
				if (value == null || value.Length < 2) return;
				edgePoints = (Vector2[])value.Clone();
			}
		}

		internal override Shape2D[] WorldShapes()
		{
			var shapes = new Shape2D[edgePoints.Length - 1];
			for (int i = 0; i < shapes.Length; i++)
				shapes[i] = Shape2D.Segment(WorldPoint(offset + edgePoints[i]), WorldPoint(offset + edgePoints[i + 1]));
			return shapes;
		}
	}

	// The 3D collider: only what the VR cursor's trigger messages carry.
	public class Collider : Component { }

	// The 3D physics material: only held in a field.
	public class PhysicMaterial : Object { }

	public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

	public enum ForceMode2D { Force, Impulse }

	// Keeps the body's state for the game to read and write; nothing moves a body by itself.
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public float gravityScale = 1f;
		public float mass = 1f;
		public RigidbodyInterpolation2D interpolation;

		// Force acts over one fixed step; an impulse at once. Kinematic bodies ignore forces.
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (isKinematic) return;
			float m = mass > 0f ? mass : 1f;
			velocity += mode == ForceMode2D.Impulse ? force / m : force / m * Time.fixedDeltaTime;
		}
	}

	// A contact delivered by the host with OnCollisionEnter2D.
	public class Collision2D
	{
		public Collider2D collider { get; private set; }

		public Collision2D(Collider2D collider) { this.collider = collider; }
	}
}
