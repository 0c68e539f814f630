// Stand-in for the Unity engine (no renderer, no sound output): rigid bodies, box colliders, raycasts and
// trigger/collision detection (no collision response).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Rigidbody : Component {
		public float mass = 1f, angularDrag = 0.05f, maxAngularVelocity = 7f;
		public bool useGravity = true, freezeRotation;
		[NonSerialized] public Vector3 velocity, angularVelocity;
		[NonSerialized] Vector3 force, torque, com, inertia;
		[NonSerialized] bool comSet, inertiaSet;

		public Vector3 centerOfMass {
			// With no centre set, this uses the centre of the box colliders' combined bounds, not
			// Unity's mass-weighted centre of all colliders, so boxes of unequal size give a
			// different result.
			get { if (comSet) return com; Vector3 min, max; return LocalBox(out min, out max) ? (min + max) * 0.5f : Vector3.zero; }
			set { com = value; comSet = true; }
		}
		public Vector3 inertiaTensor {
			get {
				if (inertiaSet) return inertia;
				Vector3 min, max, s = Vector3.one;
				if (LocalBox(out min, out max)) s = max - min;
				float k = mass / 12f;
				return new Vector3(k * (s.y * s.y + s.z * s.z), k * (s.x * s.x + s.z * s.z), k * (s.x * s.x + s.y * s.y));
			}
			set { inertia = value; inertiaSet = true; }
		}
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

		// Bounding box, in this body's frame, of the box colliders attached to it.
		bool LocalBox(out Vector3 min, out Vector3 max) {
			min = Vector3.one * float.MaxValue; max = -min; bool any = false;
			foreach (BoxCollider b in GetComponentsInChildren<BoxCollider>()) {
				if (b.attachedRigidbody != this) continue;
				for (int i = 0; i < 8; i++) {
					Vector3 c = b.center + Vector3.Scale(b.size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					Vector3 p = transform.InverseTransformPoint(b.transform.TransformPoint(c));
					min = Vector3.Min(min, p); max = Vector3.Max(max, p); any = true;
				}
			}
			return any;
		}

		public void AddForce(Vector3 f) { force += f; }
		public void AddTorque(Vector3 t) { torque += t; }
		public void AddRelativeTorque(Vector3 t) { torque += transform.rotation * t; }
		public void AddForceAtPosition(Vector3 f, Vector3 p) { force += f; torque += Vector3.Cross(p - worldCenterOfMass, f); }
		public Vector3 GetPointVelocity(Vector3 p) { return velocity + Vector3.Cross(angularVelocity, p - worldCenterOfMass); }

		// Semi-implicit Euler: velocities first, then the pose from the new velocities.
		internal void Integrate(float dt) {
			// Only force and gravity change the velocity. There is no linear drag field, unlike
			// Unity's Rigidbody, and contacts never push bodies apart or change their velocity.
			velocity += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			Quaternion rot = transform.rotation;
			if (freezeRotation) angularVelocity = Vector3.zero;
			else {
				Vector3 I = inertiaTensor, t = Quaternion.Inverse(rot) * torque, w = Quaternion.Inverse(rot) * angularVelocity;
				w += new Vector3(t.x / I.x, t.y / I.y, t.z / I.z) * dt;
				angularVelocity = rot * w * Mathf.Clamp01(1f - angularDrag * dt);
				if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			}
			force = torque = Vector3.zero;
			Vector3 pos = transform.position, wc = worldCenterOfMass, r = wc - pos;
			float ang = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
			Quaternion dq = ang > 0f ? Quaternion.AngleAxis(ang, angularVelocity.normalized) : Quaternion.identity;
			transform.rotation = dq * rot;
			transform.position = wc + velocity * dt - dq * r;
		}
	}

	public class Collider : Component {
		public bool enabled = true, isTrigger;
		[NonSerialized] internal int id;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		// Oriented box in world space: centre, unit axes, half extents. False when this shape has none.
		internal virtual bool Box(out Vector3 c, out Vector3[] ax, out float[] h) { c = Vector3.zero; ax = null; h = null; return false; }
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override bool Box(out Vector3 c, out Vector3[] ax, out float[] h) {
			Transform t = transform;
			c = t.TransformPoint(center);
			ax = new Vector3[] { t.right, t.up, t.forward };
			Vector3 s = Vector3.Scale(size, t.lossyScale) * 0.5f;
			h = new float[] { Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z) };
			return true;
		}
	}

	public struct RaycastHit {
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public struct ContactPoint {
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public class Collision {
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static partial class Physics {
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = -5;
		static int nextId;
		static HashSet<long> touching = new HashSet<long>();
		static Dictionary<long, Collider[]> pairOf = new Dictionary<long, Collider[]>();

		class Shape { public Collider col; public Rigidbody rb; public Vector3 c; public float[] h; public Vector3[] ax; }

		static List<Shape> Shapes() {
			List<Shape> list = new List<Shape>();
			foreach (Collider col in Object.FindObjectsOfType<Collider>()) {
				Shape s = new Shape();
				// Only colliders whose Box returns true (here BoxCollider alone) take part in
				// raycasts and contact tests, unlike Unity, where every collider type takes part.
				if (!col || !col.enabled || !col.gameObject.activeInHierarchy || !col.Box(out s.c, out s.ax, out s.h)) continue;
				if (col.id == 0) col.id = ++nextId;
				s.col = col; s.rb = col.attachedRigidbody; list.Add(s);
			}
			return list;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			hitInfo = new RaycastHit(); hitInfo.distance = float.PositiveInfinity;
			Vector3 d = direction.normalized;
			foreach (Shape s in Shapes()) {
				// Trigger colliders are never hit, whereas Unity's default settings let queries
				// hit triggers.
				if (s.col.isTrigger || (layerMask & (1 << s.col.gameObject.layer)) == 0) continue;
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = 0; bool inside = true, miss = false;
				for (int i = 0; i < 3 && !miss; i++) {
					float o = Vector3.Dot(origin - s.c, s.ax[i]), v = Vector3.Dot(d, s.ax[i]), e = s.h[i];
					if (Mathf.Abs(o) > e) inside = false;
					if (Mathf.Abs(v) < 1e-8f) { if (Mathf.Abs(o) > e) miss = true; continue; }
					float t1 = (-e - o) / v, t2 = (e - o) / v;
					if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
					if (t1 > tmin) { tmin = t1; axis = i; }
					if (t2 < tmax) tmax = t2;
				}
				if (miss || inside || tmin > tmax || tmin < 0f || tmin > maxDistance || tmin >= hitInfo.distance) continue;
				hitInfo.distance = tmin; hitInfo.point = origin + d * tmin; hitInfo.collider = s.col;
				hitInfo.normal = s.ax[axis] * (Vector3.Dot(d, s.ax[axis]) > 0f ? -1f : 1f);
			}
			if (hitInfo.collider) return true;
			hitInfo.distance = 0f; return false;
		}

		// Separating axis test of two oriented boxes; n = axis of least overlap, pointing from b to a.
		static bool Overlap(Shape a, Shape b, out Vector3 n) {
			n = Vector3.up; float best = float.MaxValue; Vector3 d = a.c - b.c;
			List<Vector3> axes = new List<Vector3>(a.ax); axes.AddRange(b.ax);
			for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) axes.Add(Vector3.Cross(a.ax[i], b.ax[j]));
			foreach (Vector3 raw in axes) {
				if (raw.sqrMagnitude < 1e-8f) continue;
				Vector3 L = raw.normalized;
				float ra = 0f, rb = 0f;
				for (int i = 0; i < 3; i++) { ra += Mathf.Abs(Vector3.Dot(a.ax[i], L)) * a.h[i]; rb += Mathf.Abs(Vector3.Dot(b.ax[i], L)) * b.h[i]; }
				float dist = Vector3.Dot(d, L), o = ra + rb - Mathf.Abs(dist);
				if (o < 0f) return false;
				if (o < best) { best = o; n = dist < 0f ? -L : L; }
			}
			return true;
		}

		static Vector3 Closest(Shape s, Vector3 p) {
			Vector3 r = s.c;
			for (int i = 0; i < 3; i++) r += s.ax[i] * Mathf.Clamp(Vector3.Dot(p - s.c, s.ax[i]), -s.h[i], s.h[i]);
			return r;
		}

		static void Send(Collider self, string msg, object arg) {
			if (!self) return;
			GameObject go = self.gameObject; Rigidbody rb = self.attachedRigidbody;
			EngineHost.Dispatch(go, msg, arg);
			if (rb && rb.gameObject != go) EngineHost.Dispatch(rb.gameObject, msg, arg);
		}

		static Collision Hit(Collider self, Collider other, Vector3 point, Vector3 normal, Vector3 rel) {
			Collision c = new Collision(); c.collider = other; c.relativeVelocity = rel;
			ContactPoint cp = new ContactPoint(); cp.point = point; cp.normal = normal; cp.thisCollider = self; cp.otherCollider = other;
			c.contacts = new ContactPoint[] { cp };
			return c;
		}

		internal static void Step(float dt) {
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
				if (rb && rb.gameObject.activeInHierarchy) rb.Integrate(dt);
			List<Shape> shapes = Shapes();
			HashSet<long> now = new HashSet<long>();
			List<object[]> events = new List<object[]>();
			for (int i = 0; i < shapes.Count; i++) for (int j = i + 1; j < shapes.Count; j++) {
				Shape a = shapes[i], b = shapes[j];
				if (a.col.id > b.col.id) { Shape x = a; a = b; b = x; }
				bool trig = a.col.isTrigger || b.col.isTrigger;
				if ((!a.rb && !b.rb) || a.rb == b.rb) continue;
				Vector3 n;
				if (!Overlap(a, b, out n)) continue;
				long key = ((long)a.col.id << 32) | (uint)b.col.id;
				now.Add(key); pairOf[key] = new Collider[] { a.col, b.col };
				if (touching.Contains(key)) continue;
				if (trig) { events.Add(new object[] { a.col, "OnTriggerEnter", b.col }); events.Add(new object[] { b.col, "OnTriggerEnter", a.col }); continue; }
				// Each enter event carries one contact point, the midpoint between each box's
				// closest point to the other's centre, not the real contact set that Unity
				// reports.
				Vector3 p = (Closest(a, b.c) + Closest(b, a.c)) * 0.5f;
				Vector3 va = a.rb ? a.rb.GetPointVelocity(p) : Vector3.zero, vb = b.rb ? b.rb.GetPointVelocity(p) : Vector3.zero;
				events.Add(new object[] { a.col, "OnCollisionEnter", Hit(a.col, b.col, p, n, va - vb) });
				events.Add(new object[] { b.col, "OnCollisionEnter", Hit(b.col, a.col, p, -n, vb - va) });
			}
			// Only enter events and trigger exits are raised. Unity also sends OnCollisionStay,
			// OnTriggerStay and OnCollisionExit, which never occur here.
			foreach (long key in touching) {
				if (now.Contains(key)) continue;
				Collider a = pairOf[key][0], b = pairOf[key][1];
				pairOf.Remove(key);
				if (!a.isTrigger && !b.isTrigger) continue;
				events.Add(new object[] { a, "OnTriggerExit", b }); events.Add(new object[] { b, "OnTriggerExit", a });
			}
			touching = now;
			foreach (object[] e in events) Send((Collider)e[0], (string)e[1], e[2]);
		}
	}
}
