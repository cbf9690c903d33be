// Stands in for UnityEngine's 3D Collider, BoxCollider and Physics: values only, there is no 3D simulation.
namespace UnityEngine
{
	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
	}

	public static class Physics
	{
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
		}
	}
}
