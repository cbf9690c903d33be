// Stands in for UnityEngine's Collider2D, BoxCollider2D and CircleCollider2D: shapes in world space through the Transform hierarchy.
namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset;
		public bool isTrigger;

		[System.NonSerialized] internal Rigidbody2D body;
		[System.NonSerialized] int serial;

		internal int Serial { get { return serial != 0 ? serial : (serial = Physics2D.NewSerial()); } }

		public Bounds bounds
		{
			get
			{
				var s = Physics2D.ShapeOf(this);
				Vector2 min = s.circle ? s.c - Vector2.one * s.r : s.min, max = s.circle ? s.c + Vector2.one * s.r : s.max;
				return new Bounds(new Vector3((min.x + max.x) / 2, (min.y + max.y) / 2, transform.position.z), new Vector3(max.x - min.x, max.y - min.y, 0));
			}
		}

		void OnEnable()
		{
			Physics2D.Add(this);
		}

		void OnDisable()
		{
			Physics2D.Remove(this);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	/// <summary>
	/// Holds only gameObject, unlike Unity's Collision2D, which also gives the colliders,
	/// rigidbodies, contact points and relative velocity.
	/// </summary>
	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}
}
