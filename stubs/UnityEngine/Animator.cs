// Stands in for UnityEngine's Animator and AnimatorStateInfo: a small state machine over the controller's data, ticked in Engine.OnFrame on scaled time.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string layer, state;
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }

		public bool IsName(string name)
		{
			return state != null && (name == state || name == layer + "." + state);
		}
	}

	public class Animator : Behaviour
	{
		class Run
		{
			public AnimatorControllerLayer layer;
			public AnimatorState state;
			public float time;
			public bool fresh;
		}

		[SerializeField] RuntimeAnimatorController controller;
		public float speed = 1f;
		[System.NonSerialized] Run[] runs;
		[System.NonSerialized] bool on;
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		readonly HashSet<string> triggers = new HashSet<string>();

		static readonly List<Animator> live = new List<Animator>();
		static Animator[] ticking = new Animator[16];

		static Animator()
		{
			Engine.OnFrame += TickAll;
		}

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set
			{
				controller = value;
				Rebind();
			}
		}

		public void SetTrigger(string name)
		{
			triggers.Add(name);
		}

		public void SetBool(string name, bool value)
		{
			values[name] = value ? 1f : 0f;
		}

		public bool GetBool(string name)
		{
			// A parameter that was never set reads as false here without a message, while Unity
			// logs a warning that the parameter does not exist.
			return Value(name) != 0f;
		}

		public void SetFloat(string name, float value)
		{
			values[name] = value;
		}

		/// <summary>
		/// A name that matches no state is ignored here without the warning Unity gives.
		/// </summary>
		public void Play(string stateName)
		{
			var rs = Runs();
			if (rs == null)
				return;
			int dot = stateName.IndexOf('.');
			foreach (var r in rs)
			{
				if (dot >= 0 && stateName.Substring(0, dot) != r.layer.name)
					continue;
				var s = Find(r.layer, dot >= 0 ? stateName.Substring(dot + 1) : stateName);
				if (s != null)
				{
					if (s != r.state)
						Enter(r, s);
					return;
				}
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			var rs = Runs();
			// A layer index past the last layer gives an empty info here without the error Unity
			// logs.
			if (rs == null || layerIndex >= rs.Length || rs[layerIndex].state == null)
				return new AnimatorStateInfo();
			var r = rs[layerIndex];
			float len = Length(r);
			return new AnimatorStateInfo { layer = r.layer.name, state = r.state.name, length = len / r.state.speed, normalizedTime = r.time / len };
		}

		void OnEnable()
		{
			on = true;
			live.Add(this);
		}

		void OnDisable()
		{
			on = false;
			live.Remove(this);
			if (!gameObject.activeInHierarchy)
				Rebind();
		}

		void Rebind()
		{
			runs = null;
			values.Clear();
			triggers.Clear();
		}

		Run[] Runs()
		{
			if (runs == null && controller != null)
			{
				var layers = controller.Layers;
				runs = new Run[layers.Count];
				for (int i = 0; i < runs.Length; i++)
				{
					runs[i] = new Run { layer = layers[i] };
					Enter(runs[i], layers[i].states.Count > 0 ? layers[i].states[0] : null);
				}
			}
			return runs;
		}

		static AnimatorState Find(AnimatorControllerLayer layer, string name)
		{
			return layer.states.Find(s => s.name == name);
		}

		static void Enter(Run r, AnimatorState s)
		{
			r.state = s;
			r.time = 0f;
			r.fresh = true;
		}

		float Value(string name)
		{
			float v;
			return values.TryGetValue(name, out v) ? v : 0f;
		}

		float Length(Run r)
		{
			var clip = controller.Clip(r.state.motion);
			return clip != null && clip.length > 0f ? clip.length : 1f;
		}

		bool Holds(AnimatorStateTransition t, Run r)
		{
			if (t.hasExitTime && r.time / Length(r) < t.exitTime)
				return false;
			foreach (var c in t.conditions)
			{
				float v = Value(c.parameter);
				bool ok;
				switch (c.mode)
				{
					case AnimatorConditionMode.If: ok = v != 0f || triggers.Contains(c.parameter); break;
					case AnimatorConditionMode.IfNot: ok = v == 0f; break;
					case AnimatorConditionMode.Greater: ok = v > c.threshold; break;
					case AnimatorConditionMode.Less: ok = v < c.threshold; break;
					case AnimatorConditionMode.Equals: ok = v == c.threshold; break;
					default: ok = v != c.threshold; break;
				}
				if (!ok)
					return false;
			}
			return true;
		}

		void Transit(Run r)
		{
			// The chosen transition switches the state at once, with no blend time, unlike Unity's
			// timed cross-fades.
			var t = r.layer.anyStateTransitions.Find(x => Holds(x, r)) ?? r.state.transitions.Find(x => Holds(x, r));
			if (t == null)
				return;
			foreach (var c in t.conditions)
				triggers.Remove(c.parameter);
			var s = Find(r.layer, t.destinationState);
			if (s != null)
				Enter(r, s);
		}

		void Tick(float dt)
		{
			var rs = Runs();
			if (rs == null)
				return;
			foreach (var r in rs)
			{
				if (r.state == null)
					continue;
				Transit(r);
				var state = r.state;
				float from = r.time, to = from + dt * speed * state.speed;
				bool fresh = r.fresh;
				r.time = to;
				r.fresh = false;
				Fire(r, controller.Clip(state.motion), from, to, fresh);
				if (runs != rs || !on)
					return;
			}
		}

		// Sends the clip's events met between from and to (clip seconds), until a receiver moves the layer to another state.
		void Fire(Run r, AnimationClip clip, float from, float to, bool fresh)
		{
			if (clip == null)
				return;
			var state = r.state;
			var rs = runs;
			bool loop = clip.isLooping && clip.length > 0f;
			int k1 = loop ? Mathf.Min((int)(to / clip.length), (int)(from / clip.length) + 100) : 0;
			for (int k = loop ? (int)(from / clip.length) : 0; k <= k1; k++)
			{
				foreach (var e in clip.events)
				{
					float at = e.time + k * clip.length;
					if ((at > from || fresh && at == from) && at <= to)
					{
						SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
						if (runs != rs || r.state != state || !on)
							return;
					}
				}
			}
		}

		static void TickAll()
		{
			int n = live.Count;
			if (ticking.Length < n)
				ticking = new Animator[n * 2];
			live.CopyTo(ticking);
			float dt = Time.deltaTime;
			for (int i = 0; i < n; i++)
			{
				var a = ticking[i];
				ticking[i] = null;
				if (a.on)
					a.Tick(dt);
			}
		}
	}
}
