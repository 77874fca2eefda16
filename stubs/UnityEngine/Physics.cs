// Stand-in for Unity's physics, plain: each fixed step moves non-kinematic rigidbodies by their
// velocity (no gravity: there is no ground), colliders are boxes in world space whose overlaps
// start and end trigger or collision messages, and rays hit the nearest box they cross.
// Not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		/// <summary>
		/// useGravity is kept but Step never adds gravity, unlike Unity, where a body with
		/// useGravity set falls.
		/// </summary>
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		public float mass = 1f;
		/// <summary>
		/// drag and angularDrag are kept but never slow the body, unlike Unity, which damps its
		/// velocities by them each step.
		/// </summary>
		public float drag;
		public float angularDrag = 0.05f;
		public Vector3 centerOfMass;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>
		/// Moves the transform at once, unlike Unity, which moves the body during the next physics
		/// step.
		/// </summary>
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}

		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force, ForceMode.Force); }

		internal void Step(float dt)
		{
			// Movement stops only when all three FreezePosition flags are set, and rotation only
			// with all three FreezeRotation flags. A body with only FreezePositionY set still
			// moves along y here, unlike Unity, which freezes each axis on its own.
			if (isKinematic || (constraints & RigidbodyConstraints.FreezePosition) == RigidbodyConstraints.FreezePosition) return;
			transform.position += velocity * dt;
			if ((constraints & RigidbodyConstraints.FreezeRotation) != RigidbodyConstraints.FreezeRotation && angularVelocity.sqrMagnitude > 0f)
			{
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			}
		}
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 connectedAnchor;
		public bool autoConfigureConnectedAnchor = true;
		public bool enableCollision;
		public float breakForce = Mathf.Infinity;
	}

	/// <summary>
	/// Keeps its settings; the stand-in's joint does not pull.
	/// </summary>
	public class SpringJoint : Joint
	{
		public float spring = 10f;
		public float damper = 0.2f;
		public float minDistance;
		public float maxDistance;
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Intersects(Bounds o)
		{
			return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
		}

		public bool Contains(Vector3 p)
		{
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
		}
	}

	/// <summary>
	/// A box in world space: the object's position plus center, size scaled by the object's scale,
	/// axis aligned.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider { }

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Vector3 relativeVelocity { get; internal set; }
	}

	public struct Ray
	{
		public Vector3 origin;
		Vector3 dir;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
		public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
		public Vector3 GetPoint(float distance) { return origin + dir * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<long> touching = new HashSet<long>();
		static Dictionary<long, Collider[]> touchingPairs = new Dictionary<long, Collider[]>();

		internal static void Clear()
		{
			touching.Clear();
			touchingPairs.Clear();
		}

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in World.Objects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Collider c in go.GetComponents<Collider>())
				{
					if (c.enabled) list.Add(c);
				}
			}
			return list;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }

		/// <summary>
		/// The nearest box within maxDistance on a layer in the mask. As in the engine, a box the ray
		/// starts inside is not seen.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = float.MaxValue;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.bounds.Contains(origin)) continue;
				float t;
				if (Cross(origin, d, c.bounds, out t) && t <= maxDistance && t < best)
				{
					best = t;
					hitInfo.collider = c;
					hitInfo.distance = t;
					hitInfo.point = origin + d * t;
				}
			}
			return hitInfo.collider != null;
		}

		static bool Cross(Vector3 o, Vector3 d, Bounds b, out float t)
		{
			float near = 0f, far = float.MaxValue;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
			t = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) return false;
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				near = Math.Max(near, t1);
				far = Math.Min(far, t2);
				if (near > far) return false;
			}
			t = near;
			return true;
		}

		static long Key(Collider a, Collider b)
		{
			long x = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a), y = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
			return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
		}

		/// <summary>
		/// Moves the bodies, then starts and ends the contacts of overlapping boxes of which at least
		/// one has a rigidbody.
		/// </summary>
		internal static void Step()
		{
			foreach (GameObject go in World.Objects())
			{
				if (!go.activeInHierarchy) continue;
				Rigidbody r = go.GetComponent<Rigidbody>();
				if (r != null) r.Step(Time.fixedDeltaTime);
			}
			List<Collider> all = Colliders();
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || (ra != null && ReferenceEquals(ra, rb))) continue;
					// Solid boxes that overlap stay inside each other with their velocities
					// unchanged, unlike Unity, which pushes them apart.
					if (!a.bounds.Intersects(b.bounds)) continue;
					long key = Key(a, b);
					now.Add(key);
					// Only enter and exit are sent: a pair that stays touching gets no
					// OnTriggerStay or OnCollisionStay, unlike Unity, which sends them every step.
					if (!touching.Contains(key))
					{
						touchingPairs[key] = new Collider[] { a, b };
						// A kinematic body touching a collider without a rigidbody still sends
						// OnCollisionEnter here, unlike Unity, which sends collision messages only
						// when a non-kinematic body takes part.
						Send(a, b, a.isTrigger || b.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter");
					}
				}
			}
			foreach (long key in new List<long>(touching))
			{
				if (now.Contains(key)) continue;
				Collider[] pair = touchingPairs[key];
				touchingPairs.Remove(key);
				// A collider destroyed, deactivated or disabled while touching sends no exit.
				if (pair[0].destroyed || pair[1].destroyed || !Touchable(pair[0]) || !Touchable(pair[1])) continue;
				Send(pair[0], pair[1], pair[0].isTrigger || pair[1].isTrigger ? "OnTriggerExit" : "OnCollisionExit");
			}
			touching = now;
		}

		static bool Touchable(Collider c) { return c.enabled && c.gameObject.activeInHierarchy; }

		static void Send(Collider a, Collider b, string message)
		{
			bool trigger = message.StartsWith("OnTrigger");
			Deliver(a, b, message, trigger);
			Deliver(b, a, message, trigger);
		}

		static void Deliver(Collider self, Collider other, string message, bool trigger)
		{
			object arg = other;
			if (!trigger)
			{
				Collision c = new Collision();
				c.collider = other;
				Rigidbody ro = other.attachedRigidbody, rs = self.attachedRigidbody;
				c.relativeVelocity = (ro != null ? ro.velocity : Vector3.zero) - (rs != null ? rs.velocity : Vector3.zero);
				arg = c;
			}
			self.gameObject.SendMessage(message, arg);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, arg);
		}
	}
}
