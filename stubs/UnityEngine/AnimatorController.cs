// Stands in for UnityEngine's RuntimeAnimatorController, AnimatorOverrideController, AnimationClip and AnimationEvent; the layers, states and transitions of Unity's editor-made controller asset are plain data here, given by the host's prefabs.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length;
		public bool isLooping;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	public enum AnimatorConditionMode { If, IfNot, Greater, Less, Equals, NotEqual }

	public class AnimatorCondition
	{
		public AnimatorConditionMode mode;
		public string parameter;
		public float threshold;
	}

	public class AnimatorStateTransition
	{
		public string destinationState;
		public bool hasExitTime;
		public float exitTime = 1f;
		public List<AnimatorCondition> conditions = new List<AnimatorCondition>();
	}

	public class AnimatorState
	{
		public string name;
		public AnimationClip motion;
		public float speed = 1f;
		public List<AnimatorStateTransition> transitions = new List<AnimatorStateTransition>();
	}

	public class AnimatorControllerLayer
	{
		public string name = "Base Layer";
		public List<AnimatorState> states = new List<AnimatorState>();
		public List<AnimatorStateTransition> anyStateTransitions = new List<AnimatorStateTransition>();
	}

	public class RuntimeAnimatorController : Object
	{
		public List<AnimatorControllerLayer> layers = new List<AnimatorControllerLayer>();

		internal virtual List<AnimatorControllerLayer> Layers { get { return layers; } }

		internal virtual AnimationClip Clip(AnimationClip clip)
		{
			return clip;
		}
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

		/// <summary>
		/// Only a setter here, so reading a clip back through the indexer, as Unity allows, does
		/// not compile.
		/// </summary>
		public AnimationClip this[string name] { set { clips[name] = value; } }

		internal override List<AnimatorControllerLayer> Layers { get { return runtimeAnimatorController.Layers; } }

		internal override AnimationClip Clip(AnimationClip clip)
		{
			AnimationClip o;
			return clip != null && clips.TryGetValue(clip.name, out o) ? o : runtimeAnimatorController.Clip(clip);
		}
	}
}
