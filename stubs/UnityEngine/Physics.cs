// Stand-in for the Unity engine (UnityEngine): plain physics. Box, sphere and capsule colliders (others as
// boxes) placed by their transforms; raycasts and sphere casts; rigidbodies under gravity, forces and drag;
// trigger and collision messages between overlapping colliders each fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	/// <summary>
	/// The stub stores bounciness and friction but does not read them in contacts, so nothing
	/// bounces or slows from friction. In Unity, the physic material sets both.
	/// </summary>
	public class PhysicMaterial : Object
	{
		public float bounciness;
		public float dynamicFriction = 0.6f;
		public float staticFriction = 0.6f;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial sharedMaterial;
		/// <summary>
		/// In this stub, reading material gives back the shared material itself. Unity first gives
		/// the collider its own copy and returns that.
		/// </summary>
		public PhysicMaterial material { get { return sharedMaterial; } set { sharedMaterial = value; } }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal bool Live { get { return enabled && !destroyed && ownerObject != null && ownerObject.activeInHierarchy; } }

		// The collider in world space: a box (center, axes, half extents) or a capsule (segment, radius).
		internal virtual Shape GetShape() { return Shape.Box(transform, Vector3.zero, Vector3.one); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Shape GetShape() { return Shape.Box(transform, center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Shape GetShape()
		{
			Vector3 s = transform.lossyScale;
			float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			Vector3 c = transform.TransformPoint(center);
			return Shape.Capsule(c, c, radius * scale);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
		internal override Shape GetShape()
		{
			Vector3 s = transform.lossyScale;
			Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
			float along = Mathf.Abs(direction == 0 ? s.x : direction == 2 ? s.z : s.y);
			float across = direction == 0 ? Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)) : direction == 2 ? Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)) : Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
			float r = radius * across;
			float half = Mathf.Max(0f, height * along * 0.5f - r);
			Vector3 c = transform.TransformPoint(center);
			Vector3 dir = transform.rotation * axis;
			return Shape.Capsule(c - dir * half, c + dir * half, r);
		}
	}

	/// <summary>
	/// This stub collides a mesh collider as a unit box scaled and turned by its transform, whether
	/// convex or not. Unity uses the mesh itself.
	/// </summary>
	public class MeshCollider : Collider
	{
		public bool convex;
	}

	internal struct Shape
	{
		public bool isBox;
		public Vector3 center;
		public Vector3 ax0, ax1, ax2;
		public Vector3 half;
		public Vector3 p0, p1;
		public float radius;
		public float bound;

		public static Shape Box(Transform t, Vector3 localCenter, Vector3 size)
		{
			Vector3 s = t.lossyScale;
			Quaternion r = t.rotation;
			Shape sh = new Shape { isBox = true, center = t.TransformPoint(localCenter), ax0 = r * Vector3.right, ax1 = r * Vector3.up, ax2 = r * Vector3.forward };
			sh.half = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
			sh.bound = sh.half.magnitude;
			return sh;
		}

		public static Shape Capsule(Vector3 a, Vector3 b, float r)
		{
			return new Shape { isBox = false, p0 = a, p1 = b, radius = r, center = (a + b) * 0.5f, bound = (b - a).magnitude * 0.5f + r };
		}

		public Vector3 Axis(int i) { return i == 0 ? ax0 : i == 1 ? ax1 : ax2; }

		public Vector3 ClosestOnBox(Vector3 p)
		{
			Vector3 d = p - center;
			Vector3 q = center;
			for (int i = 0; i < 3; i++)
			{
				float dist = Mathf.Clamp(Vector3.Dot(d, Axis(i)), -half[i], half[i]);
				q += Axis(i) * dist;
			}
			return q;
		}

		public static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float len = Vector3.Dot(ab, ab);
			if (len < 1e-12f) return a;
			return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
		}
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { Rigidbody rb = rigidbody; return rb != null ? rb.transform : collider.transform; } }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform { get { Rigidbody rb = rigidbody; return rb != null ? rb.transform : collider != null ? collider.transform : null; } }
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;
		internal Vector3 force, torque;

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		/// <summary>
		/// MovePosition and MoveRotation set the transform at once here. In Unity, the body is
		/// moved during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: this.force += force; break;
				case ForceMode.Acceleration: this.force += force * mass; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}
		public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force)); }
		public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }

		public void AddTorque(Vector3 torque) { if (!isKinematic) this.torque += torque; }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
		public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.TransformDirection(torque)); }
		public void AddRelativeTorque(float x, float y, float z) { AddRelativeTorque(new Vector3(x, y, z)); }

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 d = position - from;
			float dist = d.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			Vector3 dir = dist > 1e-5f ? d / dist : Vector3.up;
			AddForce(dir * explosionForce * falloff);
		}

		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		/// <summary>
		/// Bodies never sleep in this stub, so this does nothing. In Unity it wakes a sleeping
		/// body.
		/// </summary>
		public void WakeUp() { }

		internal void Integrate(float dt)
		{
			if (useGravity) velocity += Physics.gravity * dt;
			velocity += force / mass * dt;
			// This stub divides torque by mass, where Unity uses an inertia tensor, and the stub
			// does not read centerOfMass.
			angularVelocity += torque / mass * dt;
			force = Vector3.zero;
			torque = Vector3.zero;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0f;
			transform.position = transform.position + velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 1e-6f) transform.rotation = Quaternion.AngleAxis(w * Mathf.Rad2Deg * dt, angularVelocity / w) * transform.rotation;
		}
	}

	public struct JointLimits
	{
		public float min;
		public float max;
		public float minBounce;
		public float maxBounce;
	}

	/// <summary>
	/// Joints here hold nothing and never break. Nothing in these files reads breakForce,
	/// breakTorque, the anchors or HingeJoint limits, and the only use of a joint is Physics.Holder
	/// keeping a child body on its parent. Unity constrains the joined bodies.
	/// </summary>
	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 axis = Vector3.right;
		public Vector3 connectedAnchor;
		public bool autoConfigureConnectedAnchor = true;
		public float breakForce = Mathf.Infinity;
		public float breakTorque = Mathf.Infinity;
	}

	public class HingeJoint : Joint
	{
		public bool useLimits;
		public JointLimits limits;
	}

	public class CharacterJoint : Joint { }

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int IgnoreRaycastLayer = 4;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		const float contactSkin = 0.01f;

		static readonly Dictionary<(int, int), (Collider a, Collider b, bool trigger)> touching = new Dictionary<(int, int), (Collider, Collider, bool)>();
		/// <summary>The layer collision matrix, which Unity keeps in the project's physics settings: the host sets it.</summary>
		static readonly bool[,] ignoredLayers = new bool[32, 32];

		internal static void Reset() { touching.Clear(); gravity = new Vector3(0f, -9.81f, 0f); Array.Clear(ignoredLayers, 0, ignoredLayers.Length); }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore; }

		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) if (c is Collider col && col.Live) list.Add(col);
			}
			return list;
		}

		internal static void Simulate(float dt)
		{
			List<Collider> colliders = LiveColliders();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject go in Engine.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (rb != null && !rb.isKinematic) bodies.Add(rb);
			}
			foreach (Rigidbody rb in bodies)
			{
				if (Holder(rb) == null) rb.Integrate(dt);
				else { rb.force = Vector3.zero; rb.torque = Vector3.zero; }
			}

			Dictionary<Collider, Rigidbody> owner = new Dictionary<Collider, Rigidbody>();
			Dictionary<Collider, Shape> shapes = new Dictionary<Collider, Shape>();
			foreach (Collider c in colliders) { owner[c] = c.attachedRigidbody; shapes[c] = c.GetShape(); }

			Dictionary<(int, int), (Collider, Collider, bool)> now = new Dictionary<(int, int), (Collider, Collider, bool)>();
			List<(Collider a, Collider b, Vector3 normal, float depth, Vector3 point)> contacts = new List<(Collider, Collider, Vector3, float, Vector3)>();
			List<Collider> withBody = colliders.FindAll(c => owner[c] != null);
			// A kinematic solid collider meets only triggers and moving bodies: the others it skips anyway.
			List<Collider> lively = colliders.FindAll(c => c.isTrigger || owner[c] != null && !owner[c].isKinematic);
			foreach (Collider a in withBody)
			{
				Rigidbody ra = owner[a];
				Shape sa = shapes[a];
				foreach (Collider b in !a.isTrigger && ra.isKinematic ? lively : colliders)
				{
					if (a == (object)b || ignoredLayers[a.gameObject.layer, b.gameObject.layer]) continue;
					Rigidbody rb = owner[b];
					if (rb != null && (ra == rb || b.instanceId < a.instanceId)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && ra.isKinematic && (rb == null || rb.isKinematic)) continue;
					Shape sb = shapes[b];
					if ((sa.center - sb.center).sqrMagnitude > (sa.bound + sb.bound + contactSkin) * (sa.bound + sb.bound + contactSkin)) continue;
					if (!Overlap(sa, sb, contactSkin, out Vector3 normal, out float depth, out Vector3 point)) continue;
					var key = a.instanceId < b.instanceId ? (a.instanceId, b.instanceId) : (b.instanceId, a.instanceId);
					now[key] = (a, b, trigger);
					if (!trigger) contacts.Add((a, b, normal, depth, point));
				}
			}

			foreach (var c in contacts) Resolve(c.a, Holder(owner[c.a]) ?? owner[c.a], c.b, Holder(owner[c.b]) ?? owner[c.b], c.normal, c.depth);

			foreach (var kv in now)
			{
				string phase = touching.ContainsKey(kv.Key) ? "Stay" : "Enter";
				Send(kv.Value.Item1, kv.Value.Item2, kv.Value.Item3, phase, contacts);
			}
			foreach (var kv in touching)
			{
				if (now.ContainsKey(kv.Key)) continue;
				if (kv.Value.a.Live && kv.Value.b.Live) Send(kv.Value.a, kv.Value.b, kv.Value.trigger, "Exit", contacts);
			}
			touching.Clear();
			foreach (var kv in now) touching[kv.Key] = kv.Value;
		}

		// Joints are not simulated: a body jointed to a body it hangs under (its parent's) is held there and moves with
		// it; what it hits pushes the body holding it.
		static Rigidbody Holder(Rigidbody rb)
		{
			if (rb == null) return null;
			foreach (Component c in rb.gameObject.components)
				if (c is Joint j && !j.destroyed && j.connectedBody != null && j.connectedBody != rb && rb.transform.IsChildOf(j.connectedBody.transform)) return j.connectedBody;
			return null;
		}

		static void Send(Collider a, Collider b, bool trigger, string phase, List<(Collider a, Collider b, Vector3 normal, float depth, Vector3 point)> contacts)
		{
			if (trigger)
			{
				SendTo(a, "OnTrigger" + phase, b);
				SendTo(b, "OnTrigger" + phase, a);
				return;
			}
			Vector3 normal = Vector3.up, point = (a.transform.position + b.transform.position) * 0.5f;
			foreach (var c in contacts) if (c.a == a && c.b == b) { normal = c.normal; point = c.point; }
			Vector3 va = a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector3.zero;
			Vector3 vb = b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero;
			// Each Collision here carries exactly one contact point. Unity may report several.
			SendTo(a, "OnCollision" + phase, new Collision { collider = b, relativeVelocity = va - vb, contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = a, otherCollider = b } } });
			SendTo(b, "OnCollision" + phase, new Collision { collider = a, relativeVelocity = vb - va, contacts = new[] { new ContactPoint { point = point, normal = -normal, thisCollider = b, otherCollider = a } } });
		}

		static void SendTo(Collider c, string message, object arg)
		{
			if (c.ownerObject == null || !c.gameObject.activeInHierarchy) return;
			c.gameObject.SendMessage(message, arg);
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject) rb.gameObject.SendMessage(message, arg);
		}

		// Pushes the dynamic side(s) apart along the normal (pointing from b to a) and stops their approach.
		static void Resolve(Collider a, Rigidbody ra, Collider b, Rigidbody rb, Vector3 normal, float depth)
		{
			bool da = ra != null && !ra.isKinematic, db = rb != null && !rb.isKinematic;
			if (!da && !db) return;
			// a body under a tenth of the other's mass gives way alone: the heavy one goes on as it went
			if (da && db && ra.mass < rb.mass * 0.1f) db = false;
			else if (da && db && rb.mass < ra.mass * 0.1f) da = false;
			float push = Mathf.Max(0f, depth - contactSkin * 0.5f);
			if (da && db) push *= 0.5f;
			if (da)
			{
				ra.transform.position = ra.transform.position + normal * push;
				float into = Vector3.Dot(ra.velocity, normal);
				if (into < 0f) ra.velocity -= normal * into;
			}
			if (db)
			{
				rb.transform.position = rb.transform.position - normal * push;
				float into = Vector3.Dot(rb.velocity, -normal);
				if (into < 0f) rb.velocity += normal * into;
			}
		}

		// Overlap of two shapes, within a skin; normal points from b towards a.
		internal static bool Overlap(Shape a, Shape b, float skin, out Vector3 normal, out float depth, out Vector3 point)
		{
			normal = Vector3.up; depth = 0f; point = a.center;
			if ((a.center - b.center).magnitude > a.bound + b.bound + skin) return false;
			if (a.isBox && b.isBox) return BoxBox(a, b, skin, out normal, out depth, out point);
			if (!a.isBox && !b.isBox)
			{
				SegmentClosest(a.p0, a.p1, b.p0, b.p1, out Vector3 ca, out Vector3 cb);
				Vector3 d = ca - cb;
				float dist = d.magnitude;
				depth = a.radius + b.radius - dist;
				if (depth < -skin) return false;
				normal = dist > 1e-6f ? d / dist : Vector3.up;
				point = cb + normal * b.radius;
				return true;
			}
			bool flip = a.isBox;
			Shape box = flip ? a : b, cap = flip ? b : a;
			if (!CapsuleBox(cap, box, skin, out normal, out depth, out point)) return false;
			if (flip) normal = -normal;
			return true;
		}

		// Normal points from the box towards the capsule.
		static bool CapsuleBox(Shape cap, Shape box, float skin, out Vector3 normal, out float depth, out Vector3 point)
		{
			float best = float.MaxValue;
			Vector3 bestSeg = cap.p0, bestBox = box.center;
			const int samples = 9;
			for (int i = 0; i < samples; i++)
			{
				Vector3 s = Vector3.Lerp(cap.p0, cap.p1, i / (float)(samples - 1));
				Vector3 q = box.ClosestOnBox(s);
				float d = (s - q).magnitude;
				if (d < best) { best = d; bestSeg = s; bestBox = q; }
			}
			point = bestBox;
			if (best > 1e-6f)
			{
				depth = cap.radius - best;
				normal = (bestSeg - bestBox) / best;
				return depth >= -skin;
			}
			// The segment is inside the box: leave by the nearest face.
			Vector3 local = bestSeg - box.center;
			depth = float.MaxValue; normal = Vector3.up;
			for (int i = 0; i < 3; i++)
			{
				float p = Vector3.Dot(local, box.Axis(i));
				float pen = box.half[i] - Mathf.Abs(p) + cap.radius;
				if (pen < depth) { depth = pen; normal = box.Axis(i) * (p >= 0f ? 1f : -1f); }
			}
			return true;
		}

		static bool BoxBox(Shape a, Shape b, float skin, out Vector3 normal, out float depth, out Vector3 point)
		{
			normal = Vector3.up; depth = float.MaxValue; point = b.ClosestOnBox(a.center);
			Vector3 t = a.center - b.center;
			Vector3[] axes = new Vector3[15];
			int n = 0;
			for (int i = 0; i < 3; i++) axes[n++] = a.Axis(i);
			for (int i = 0; i < 3; i++) axes[n++] = b.Axis(i);
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++) axes[n++] = Vector3.Cross(a.Axis(i), b.Axis(j));
			foreach (Vector3 raw in axes)
			{
				float len = raw.magnitude;
				if (len < 1e-4f) continue;
				Vector3 axis = raw / len;
				float ra = 0f, rb = 0f;
				for (int i = 0; i < 3; i++) { ra += a.half[i] * Mathf.Abs(Vector3.Dot(a.Axis(i), axis)); rb += b.half[i] * Mathf.Abs(Vector3.Dot(b.Axis(i), axis)); }
				float dist = Vector3.Dot(t, axis);
				float pen = ra + rb - Mathf.Abs(dist);
				if (pen < -skin) return false;
				if (pen < depth) { depth = pen; normal = dist >= 0f ? axis : -axis; }
			}
			return true;
		}

		static void SegmentClosest(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r);
			float s, t;
			if (a <= 1e-9f && e <= 1e-9f) { c1 = p1; c2 = p2; return; }
			if (a <= 1e-9f) { s = 0f; t = Mathf.Clamp01(f / e); }
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e <= 1e-9f) { t = 0f; s = Mathf.Clamp01(-c / a); }
				else
				{
					float b = Vector3.Dot(d1, d2), denom = a * e - b * b;
					s = denom != 0f ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
					t = (b * s + f) / e;
					if (t < 0f) { t = 0f; s = Mathf.Clamp01(-c / a); }
					else if (t > 1f) { t = 1f; s = Mathf.Clamp01((b - c) / a); }
				}
			}
			c1 = p1 + d1 * s; c2 = p2 + d2 * t;
		}

		// Where a ray (or a sphere of the given radius swept along it) first meets a shape.
		static bool Cast(Shape s, Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 normal)
		{
			distance = 0f; normal = -dir;
			if (s.isBox)
			{
				float tmin = 0f, tmax = float.MaxValue;
				int hitAxis = -1; float hitSign = 1f;
				Vector3 o = origin - s.center;
				for (int i = 0; i < 3; i++)
				{
					Vector3 ax = s.Axis(i);
					float e = Vector3.Dot(o, ax), f = Vector3.Dot(dir, ax), h = s.half[i] + radius;
					if (Mathf.Abs(f) < 1e-9f) { if (Mathf.Abs(e) > h) return false; continue; }
					float t1 = (-h - e) / f, t2 = (h - e) / f;
					float sign = -1f;
					if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
					if (t1 > tmin) { tmin = t1; hitAxis = i; hitSign = sign; }
					if (t2 < tmax) tmax = t2;
					if (tmin > tmax) return false;
				}
				// a ray that starts inside a box does not meet it (as Unity's raycasts); a swept sphere meets it at once
				if (hitAxis < 0 && radius == 0f) return false;
				distance = tmin;
				normal = hitAxis >= 0 ? s.Axis(hitAxis) * hitSign : -dir;
				return true;
			}
			// Capsule: a sphere sweep against spheres along the segment.
			bool hit = false;
			float best = float.MaxValue;
			// This stub tests a capsule as nine spheres along its segment, so on a long thin
			// capsule a ray can slip between two of them. Unity casts against the exact capsule.
			int steps = (s.p1 - s.p0).magnitude < 1e-5f ? 1 : 9;
			for (int i = 0; i < steps; i++)
			{
				Vector3 c = steps == 1 ? s.p0 : Vector3.Lerp(s.p0, s.p1, i / (float)(steps - 1));
				float r = s.radius + radius;
				Vector3 m = origin - c;
				float b = Vector3.Dot(m, dir), cc = Vector3.Dot(m, m) - r * r;
				if (cc > 0f && b > 0f) continue;
				float disc = b * b - cc;
				if (disc < 0f) continue;
				float t = Mathf.Max(0f, -b - Mathf.Sqrt(disc));
				if (t < best) { best = t; hit = true; normal = (origin + dir * t - c).normalized; }
			}
			distance = best;
			return hit;
		}

		static List<RaycastHit> CastAll(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return hits;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (!Cast(c.GetShape(), origin, dir, radius, out float d, out Vector3 normal) || d > maxDistance) continue;
				hits.Add(new RaycastHit { collider = c, distance = d, point = origin + dir * d - normal * radius, normal = normal });
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out RaycastHit hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = CastAll(origin, direction, 0f, distance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
			return hits.Count > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(origin, direction, out RaycastHit hit, distance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return CastAll(origin, direction, 0f, distance, layerMask).ToArray();
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = CastAll(origin, direction, radius, distance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
			return hits.Count > 0;
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return CastAll(origin, direction, radius, distance, layerMask).ToArray();
		}
	}
}
