// Stands in for Full Inspector's BaseBehavior and BaseScriptableObject: no inspector serialization here; whoever builds the object fills its fields.
using UnityEngine;

namespace FullInspector
{
	public abstract class BaseBehavior : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}
	}

	public abstract class BaseScriptableObject : ScriptableObject
	{
	}
}
