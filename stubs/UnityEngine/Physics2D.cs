// Stands in for UnityEngine's Physics2D, RaycastHit2D: line casts and overlaps over box and circle colliders, bodies under gravity, solid contact with friction and the trigger/collision messages.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;
		public static Vector2 gravity = new Vector2(0f, -9.81f);

		internal struct Shape
		{
			public bool circle;
			public Vector2 min, max, c;
			public float r;
		}

		struct Contact
		{
			public Collider2D a, b;
			public bool trigger;
		}

		struct Found
		{
			public float d;
			public Collider2D col;
			public Vector2 point;
		}

		static readonly List<Collider2D> colliders = new List<Collider2D>();
		static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		static readonly HashSet<long> ignored = new HashSet<long>();
		static readonly List<Found> found = new List<Found>();
		static readonly List<KeyValuePair<Contact, string>> pending = new List<KeyValuePair<Contact, string>>();
		static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>(), next = new Dictionary<long, Contact>();
		static Shape[] shapes = new Shape[64];
		static int serials;

		static Physics2D()
		{
			Engine.OnFixedStep += Step;
		}

		internal static void Add(Collider2D c)
		{
			colliders.Add(c);
		}

		internal static void Remove(Collider2D c)
		{
			colliders.Remove(c);
		}

		internal static void Add(Rigidbody2D b)
		{
			bodies.Add(b);
		}

		internal static void Remove(Rigidbody2D b)
		{
			bodies.Remove(b);
		}

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
		{
			if (ignore)
				ignored.Add(Key(collider1, collider2));
			else
				ignored.Remove(Key(collider1, collider2));
		}

		public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask = DefaultRaycastLayers)
		{
			found.Clear();
			var d = end - start;
			foreach (var col in colliders)
			{
				float t;
				if ((layerMask & (1 << col.gameObject.layer)) != 0 && Cross(ShapeOf(col), start, d, out t))
					found.Add(new Found { d = t, col = col, point = start + d * t });
			}
			Sort();
			int n = Mathf.Min(found.Count, results.Length);
			for (int i = 0; i < n; i++)
				results[i] = new RaycastHit2D { collider = found[i].col, point = found[i].point };
			return n;
		}

		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
		{
			return LinecastNonAlloc(origin, origin + direction.normalized * distance, results, layerMask);
		}

		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers)
		{
			Overlap(new Shape { circle = true, c = point, r = radius }, layerMask);
			return Fill(results);
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			Overlap(new Shape { circle = true, c = point, r = radius }, layerMask);
			var all = new Collider2D[found.Count];
			Fill(all);
			return all;
		}

		public static int OverlapAreaNonAlloc(Vector2 pointA, Vector2 pointB, Collider2D[] results, int layerMask)
		{
			Overlap(new Shape { min = Min(pointA, pointB), max = Max(pointA, pointB) }, layerMask);
			return Fill(results);
		}

		static void Overlap(Shape q, int layerMask)
		{
			found.Clear();
			var centre = q.circle ? q.c : (q.min + q.max) / 2;
			foreach (var col in colliders)
			{
				var s = ShapeOf(col);
				if ((layerMask & (1 << col.gameObject.layer)) != 0 && Overlaps(q, s))
					found.Add(new Found { d = (centre - Closest(s, centre)).sqrMagnitude, col = col });
			}
			Sort();
		}

		static int Fill(Collider2D[] results)
		{
			int n = Mathf.Min(found.Count, results.Length);
			for (int i = 0; i < n; i++)
				results[i] = found[i].col;
			return n;
		}

		static void Sort()
		{
			found.Sort((x, y) => x.d != y.d ? x.d.CompareTo(y.d) : x.col.Serial.CompareTo(y.col.Serial));
		}

		internal static Shape ShapeOf(Collider2D col)
		{
			var t = col.transform;
			var s = new Shape();
			var circle = col as CircleCollider2D;
			if (circle != null)
			{
				var ls = t.lossyScale;
				s.circle = true;
				s.c = t.TransformPoint(col.offset);
				s.r = circle.radius * Mathf.Max(Mathf.Abs(ls.x), Mathf.Abs(ls.y));
				return s;
			}
			// A box is taken as the axis-aligned bounds of its four transformed corners, so a
			// rotated box is larger here than Unity's oriented box.
			var h = ((BoxCollider2D)col).size / 2;
			s.min = s.max = t.TransformPoint(col.offset - h);
			for (int i = 1; i < 4; i++)
			{
				Vector2 p = t.TransformPoint(col.offset + new Vector2((i & 1) == 0 ? -h.x : h.x, i < 2 ? -h.y : h.y));
				s.min = Min(s.min, p);
				s.max = Max(s.max, p);
			}
			return s;
		}

		static Vector2 Min(Vector2 a, Vector2 b)
		{
			return new Vector2(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y));
		}

		static Vector2 Max(Vector2 a, Vector2 b)
		{
			return new Vector2(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
		}

		static Vector2 Closest(Shape s, Vector2 p)
		{
			if (s.circle)
			{
				var d = p - s.c;
				return d.sqrMagnitude <= s.r * s.r ? p : s.c + d.normalized * s.r;
			}
			return new Vector2(Mathf.Clamp(p.x, s.min.x, s.max.x), Mathf.Clamp(p.y, s.min.y, s.max.y));
		}

		static bool Overlaps(Shape a, Shape b)
		{
			if (a.circle && b.circle)
				return (a.c - b.c).sqrMagnitude <= (a.r + b.r) * (a.r + b.r);
			if (a.circle || b.circle)
			{
				var c = a.circle ? a : b;
				return (c.c - Closest(a.circle ? b : a, c.c)).sqrMagnitude <= c.r * c.r;
			}
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
		}

		// Where the segment p + d*t (0 <= t <= 1) first meets the shape; t = 0 when it starts inside.
		static bool Cross(Shape s, Vector2 p, Vector2 d, out float t)
		{
			t = 0f;
			if (s.circle)
			{
				var f = p - s.c;
				float a = Vector2.Dot(d, d), b = 2 * Vector2.Dot(f, d), c = Vector2.Dot(f, f) - s.r * s.r;
				if (c <= 0)
					return true;
				float disc = b * b - 4 * a * c;
				if (a == 0 || disc < 0)
					return false;
				t = (-b - Mathf.Sqrt(disc)) / (2 * a);
				return t >= 0 && t <= 1;
			}
			float t1 = 1f;
			return Slab(p.x, d.x, s.min.x, s.max.x, ref t, ref t1) && Slab(p.y, d.y, s.min.y, s.max.y, ref t, ref t1);
		}

		static bool Slab(float o, float v, float lo, float hi, ref float t0, ref float t1)
		{
			if (v == 0)
				return o >= lo && o <= hi;
			float a = (lo - o) / v, b = (hi - o) / v;
			t0 = Mathf.Max(t0, Mathf.Min(a, b));
			t1 = Mathf.Min(t1, Mathf.Max(a, b));
			return t0 <= t1;
		}

		static long Key(Collider2D a, Collider2D b)
		{
			long x = a.Serial, y = b.Serial;
			return x < y ? (x << 32) | y : (y << 32) | x;
		}

		internal static int NewSerial()
		{
			return ++serials;
		}

		static bool Dynamic(Rigidbody2D b)
		{
			return b != null && !b.isKinematic;
		}

		static void Step()
		{
			float dt = Time.fixedDeltaTime;
			foreach (var b in bodies)
			{
				b.moved = Vector2.zero;
				if (!b.isKinematic)
					b.velocity += gravity * b.gravityScale * dt;
				var t = b.transform;
				if (b.velocity != Vector2.zero)
				{
					b.moved = b.velocity * dt;
					t.position += (Vector3)b.moved;
				}
				if (b.angularVelocity != 0f)
					t.rotation = Quaternion.Euler(0f, 0f, b.angularVelocity * dt) * t.rotation;
			}

			int n = colliders.Count;
			if (shapes.Length < n)
				shapes = new Shape[n * 2];
			for (int i = 0; i < n; i++)
			{
				colliders[i].body = colliders[i].GetComponentInParent<Rigidbody2D>();
				shapes[i] = ShapeOf(colliders[i]);
			}
			next.Clear();
			for (int i = 0; i < n; i++)
			{
				var a = colliders[i];
				for (int j = i + 1; j < n; j++)
				{
					var b = colliders[j];
					if (a.body == b.body)
						continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !Dynamic(a.body) && !Dynamic(b.body))
						continue;
					long key = Key(a, b);
					if (ignored.Contains(key) || !Overlaps(shapes[i], shapes[j]))
						continue;
					next[key] = new Contact { a = a, b = b, trigger = trigger };
					if (trigger)
						continue;
					// Only a dynamic body against a non-dynamic one is pushed apart; two dynamic
					// bodies may overlap without being separated, unlike Unity.
					if (Dynamic(a.body) && !Dynamic(b.body))
						shapes[i] = Resolve(a, shapes[i], shapes[j]);
					else if (Dynamic(b.body) && !Dynamic(a.body))
						shapes[j] = Resolve(b, shapes[j], shapes[i]);
				}
			}

			pending.Clear();
			foreach (var kv in next)
			{
				// Solid contacts only get OnCollisionEnter2D here; Unity also sends
				// OnCollisionStay2D and OnCollisionExit2D, which this stub never does.
				if (!contacts.ContainsKey(kv.Key))
					pending.Add(new KeyValuePair<Contact, string>(kv.Value, kv.Value.trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D"));
				else if (kv.Value.trigger)
					pending.Add(new KeyValuePair<Contact, string>(kv.Value, "OnTriggerStay2D"));
			}
			foreach (var kv in contacts)
				if (kv.Value.trigger && !next.ContainsKey(kv.Key))
					pending.Add(new KeyValuePair<Contact, string>(kv.Value, "OnTriggerExit2D"));
			var swap = contacts;
			contacts = next;
			next = swap;
			foreach (var p in pending)
			{
				if (p.Key.a == null || p.Key.b == null)
					continue;
				Send(p.Key.a, p.Key.b, p.Value, p.Key.trigger);
				Send(p.Key.b, p.Key.a, p.Value, p.Key.trigger);
			}
		}

		// Pushes the dynamic body of a out of the solid shape s along the shortest way (along the axis it came in by, for boxes) and stops its motion into it.
		static Shape Resolve(Collider2D a, Shape sa, Shape s)
		{
			var body = a.body;
			Vector2 n;
			float depth;
			if (sa.circle || s.circle)
			{
				var c = sa.circle ? sa : s;
				var q = Closest(sa.circle ? s : sa, c.c);
				var d = c.c - q;
				if (d == Vector2.zero)
					return sa;
				depth = c.r - d.magnitude;
				n = d.normalized * (sa.circle ? 1 : -1);
			}
			else
			{
				float dx = Mathf.Min(sa.max.x, s.max.x) - Mathf.Max(sa.min.x, s.min.x);
				float dy = Mathf.Min(sa.max.y, s.max.y) - Mathf.Max(sa.min.y, s.min.y);
				bool wasApartY = sa.min.y - body.moved.y >= s.max.y - 1e-4f || sa.max.y - body.moved.y <= s.min.y + 1e-4f;
				bool wasApartX = sa.min.x - body.moved.x >= s.max.x - 1e-4f || sa.max.x - body.moved.x <= s.min.x + 1e-4f;
				bool vertical = wasApartY || (!wasApartX && dy <= dx);
				depth = vertical ? dy : dx;
				n = vertical ? new Vector2(0, sa.min.y + sa.max.y > s.min.y + s.max.y ? 1 : -1) : new Vector2(sa.min.x + sa.max.x > s.min.x + s.max.x ? 1 : -1, 0);
			}
			if (depth <= 0)
				return sa;
			body.transform.position += (Vector3)(n * depth);
			float vn = Vector2.Dot(body.velocity, n);
			if (vn < 0)
			{
				body.velocity -= n * vn;
				// Friction (Unity's default, 0.4) slows what slides along the contact by its share of the push.
				body.velocity *= Mathf.Max(0f, 1f + 0.4f * vn / body.velocity.magnitude);
			}
			return ShapeOf(a);
		}

		static void Send(Collider2D self, Collider2D other, string message, bool trigger)
		{
			object arg = trigger ? (object)other : new Collision2D { gameObject = other.gameObject };
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (self.body != null && self.body.gameObject != self.gameObject)
				self.body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
