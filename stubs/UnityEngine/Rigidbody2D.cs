// Stands in for UnityEngine's Rigidbody2D (moved by Physics2D in the fixed step) and Rigidbody (3D, values only).
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1f;
		public float mass = 1f;
		public bool isKinematic;

		internal Vector2 moved;

		public void AddTorque(float torque)
		{
			angularVelocity += torque / mass * Mathf.Rad2Deg * Time.fixedDeltaTime;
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

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}
}
