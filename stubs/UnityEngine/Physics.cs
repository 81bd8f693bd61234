// Stand-in for the Unity engine (UnityEngine): plain physics. Bodies move by their
// velocity each FixedUpdate, colliders are spheres, contacts send OnTriggerEnter/OnTriggerStay/
// OnCollisionEnter, raycasts hit the nearest sphere. No solver, gravity or bounce. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual float Radius
		{
			get { Vector3 s = transform.lossyScale; return 0.5f * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
		}
		internal Component AttachedBody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Component rb = (Component)t.gameObject.GetComponent<Rigidbody>() ?? t.gameObject.GetComponent<Rigidbody2D>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float Radius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
		}
	}
	/// <summary>
	/// BoxCollider and CircleCollider2D here are spheres whose radius is half the larger of the x
	/// and y scale, unlike Unity, where a BoxCollider is a box and 2D colliders live in a separate
	/// 2D physics world that sends OnTriggerEnter2D and OnCollisionEnter2D.
	/// </summary>
	public class BoxCollider : Collider { }
	public class CircleCollider2D : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		/// <summary>
		/// No gravity is ever applied in this stub, whatever useGravity holds, unlike Unity, where
		/// a non-kinematic body with useGravity set falls.
		/// </summary>
		public bool useGravity = true;
		public float mass = 1f;
		public void AddForce(Vector3 force) => velocity += force / mass * Time.deltaTime;
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
		public void AddRelativeForce(Vector3 force) => AddForce(transform.rotation * force);
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public float mass = 1f;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => collider.AttachedBody as Rigidbody;
		public ContactPoint[] contacts { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
	}

	public struct Ray
	{
		public Vector3 origin;
		Vector3 dir;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
		public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
		public Vector3 GetPoint(float distance) => origin + dir * distance;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
		public Rigidbody rigidbody => collider != null ? collider.AttachedBody as Rigidbody : null;
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
		public int value;
		internal static void Reset()
		{
			layers.Clear();
			layers["Default"] = 0; layers["TransparentFX"] = 1; layers["Ignore Raycast"] = 2; layers["Water"] = 4; layers["UI"] = 5;
		}
		static LayerMask() { Reset(); }
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int bits) => new LayerMask { value = bits };
		/// <summary>A layer name's number: the built-in ones, else 8 up in order of first use.</summary>
		public static int NameToLayer(string layerName)
		{
			// An unknown name gets a new layer number here, from 8 up, unlike Unity, which returns
			// -1 for a layer that is not defined.
			if (!layers.TryGetValue(layerName, out int n))
			{
				n = Math.Max(7, layers.Values.Max()) + 1;
				layers[layerName] = n;
			}
			return n;
		}
		public static string LayerToName(int layer) => layers.FirstOrDefault(p => p.Value == layer).Key ?? "";
		public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
		internal static void Reset() { touching = new HashSet<(Collider, Collider)>(); ignoredLayers.Clear(); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray, out RaycastHit _, maxDistance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), out RaycastHit _, maxDistance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

		/// <summary>The nearest enabled collider on an active object in a layer of the mask that the ray enters within maxDistance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 oc = ray.origin - c.transform.position;
				float r = c.Radius, b = Vector3.Dot(oc, ray.direction), k = oc.sqrMagnitude - r * r;
				if (k < 0f) continue;
				float disc = b * b - k;
				if (disc < 0f) continue;
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0f || t > maxDistance || t >= best) continue;
				best = t;
				Vector3 p = ray.GetPoint(t);
				hitInfo = new RaycastHit { collider = c, point = p, distance = t, normal = (p - c.transform.position).normalized };
			}
			return hitInfo.collider != null;
		}

		static List<Collider> Colliders() =>
			Engine.ActiveComponents().OfType<Collider>().Where(c => c.enabled).ToList();

		/// <summary>
		/// Bodies only move by velocity and are never pushed apart, unlike Unity's solver, which
		/// resolves overlaps and changes velocities on contact.
		/// </summary>
		internal static void Step()
		{
			float dt = Time.deltaTime;
			foreach (Component c in Engine.ActiveComponents())
			{
				if (c is Rigidbody rb && !rb.isKinematic) rb.transform.position += rb.velocity * dt;
				if (c is Rigidbody2D rb2 && !rb2.isKinematic) rb2.transform.position += (Vector3)(rb2.velocity * dt);
			}
			List<Collider> all = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			var events = new List<(Collider, Collider, bool)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Component ra = a.AttachedBody, rb = b.AttachedBody;
					if (ra == null && rb == null || ra != null && ReferenceEquals(ra, rb)) continue;
					if (ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
					if ((a.transform.position - b.transform.position).magnitude > a.Radius + b.Radius) continue;
					now.Add((a, b));
					events.Add((a, b, touching.Contains((a, b))));
				}
			touching = now;
			foreach (var (a, b, stay) in events)
			{
				if (!a || !b || !a.enabled || !b.enabled) continue;
				if (a.isTrigger || b.isTrigger)
				{
					string msg = stay ? "OnTriggerStay" : "OnTriggerEnter";
					Send(a, msg, b);
					Send(b, msg, a);
				}
				else if (!stay)
				{
					Send(a, "OnCollisionEnter", Contact(a, b));
					Send(b, "OnCollisionEnter", Contact(b, a));
				}
			}
		}

		static Collision Contact(Collider self, Collider other)
		{
			Vector3 from = self.transform.position, to = other.transform.position;
			Vector3 point = from + (to - from).normalized * Math.Min(self.Radius, (to - from).magnitude);
			Vector3 v1 = (self.AttachedBody as Rigidbody)?.velocity ?? Vector3.zero, v2 = (other.AttachedBody as Rigidbody)?.velocity ?? Vector3.zero;
			return new Collision
			{
				gameObject = other.gameObject, collider = other, relativeVelocity = v2 - v1,
				contacts = new[] { new ContactPoint { point = point, normal = (from - to).normalized } }
			};
		}

		static void Send(Collider receiver, string message, object arg)
		{
			GameObject own = receiver.gameObject;
			own.SendMessage(message, arg);
			Component body = receiver.AttachedBody;
			if (body != null && body.gameObject != own && own) body.gameObject.SendMessage(message, arg);
		}
	}
}
