using UnityEngine;

namespace Host
{
	// The knight and the dryad, two of the zombies' kinds that ZombieKind builds.
	public static partial class Boot
	{
		// The knight swings its sword (its swing points' lines hit), sticks it in the ground and pulls it out (only then can it be hurt: its shield blocks
		// every other blow), then spins with it.
		static GenericZombieControl Knight(Zombie zombie)
		{
			GameObject go = zombie.gameObject;
			RuntimeAnimatorController knight = Controller("Knight", "idle 1 loop", "walk 1 loop", "dead 1", "attack 0.8 ConfirmAttack@0.3 ConfirmAttack@0.6 >pull_sword",
				"pull_sword 1 loop", "start_spin 0.3 >spin", "spin 0.6 ConfirmSkill@0.3 >end_spin", "end_spin 0.3 >idle");
			Load<AnimatorOverrideController>("ZombieKnightAnimator").runtimeAnimatorController = knight;
			zombie.sprite.GetComponent<Animator>().runtimeAnimatorController = knight;
			go.AddComponent<ZombieKnightArmor>();
			go.GetComponent<ZombieKnightTarget>().shieldSounds = new[] { Build.Clip("Shield") };
			ZombieKnightControl control = go.AddComponent<ZombieKnightControl>();
			control.swingPoints = new[] { Point(go, "swing0", 0f, 1.6f), Point(go, "swing1", 1.2f, 0.8f), Point(go, "swing2", 0.6f, 0f) };
			control.startSpin = Point(go, "startSpin", -1.5f, 0f);
			control.endSpin = Point(go, "endSpin", 1.5f, 1.6f);
			control.backStart = Point(go, "backStart", -1.5f, 0f);
			control.backEnd = Point(go, "backEnd", 0f, 1.6f);
			control.pullDuration = 1.5f;
			control.swingSounds = new[] { Build.Clip("Swing") };
			control.spinSounds = new[] { Build.Clip("Spin") };
			control.warning = Load<GameObject>("ZombieWarning");
			control.warningDelay = 0.5f;
			return control;
		}

		// The dryad burrows to one end of the stage and comes up there (a ground riser that doesn't rise by itself), its row of vines thrusting toward it
		// (one stays up and hardens into a wall until the next burrow); the vines sink when it dies.
		static GenericZombieControl Dryad(Zombie zombie)
		{
			GameObject go = zombie.gameObject;
			RuntimeAnimatorController dryad = Controller("Dryad", "idle 1 loop", "walk 1 loop", "dead 1", "attack 0.8 ConfirmAttack@0.5 >idle", "bloom 0.5 >idle", "unbloom 0.5 >idle");
			Load<AnimatorOverrideController>("ZombieDryadAnimator").runtimeAnimatorController = dryad;
			zombie.sprite.GetComponent<Animator>().runtimeAnimatorController = dryad;
			GroundRiser riser = go.AddComponent<GroundRiser>();
			riser.dirt = Load<GameObject>("Effects/Dirt");
			riser.raiseOnStart = false;

			GameObject vineObject = Build.Resource("Vine");
			RuntimeAnimatorController thrust = Controller("Vine", "idle 1 loop", "thrust 0.5 Strike@0.25 >up", "up 1 loop", "retract 0.4 >idle");
			When(thrust, "idle", "thrust", "thrust");
			When(thrust, "up", "retract", "once");
			thrust.layers[0].anyStateTransitions.Add(new AnimatorStateTransition { destinationState = "retract", conditions = { new AnimatorCondition { parameter = "burrow" } } });
			vineObject.AddComponent<Animator>().runtimeAnimatorController = thrust;
			Vine vine = vineObject.AddComponent<Vine>();
			vine.scale = 1f;
			vine.start = Point(vineObject, "start", 0f, 0f);
			vine.end = Point(vineObject, "end", 0f, 2f);
			vine.radius = 0.3f;
			vine.targetFilter = 1 << PlayerLayer;
			vine.wall = Build.Child(vineObject, "wall");
			vine.wall.layer = TerrainLayer;
			vine.wall.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 2f);
			vine.wall.SetActive(false);

			ZombieDryadControl control = go.AddComponent<ZombieDryadControl>();
			control.minPos = -6f;
			control.maxPos = 6f;
			control.burrowAfter = 6f;
			control.fleeAfter = 1.5f;
			control.vine = vine;
			control.minVinePos = -6f;
			control.maxVinePos = 6f;
			control.vineCount = 5;
			control.thrustInterval = 0.3f;
			control.hardenAfter = 1f;
			control.shadow = Build.Child(go, "shadow");
			return control;
		}

		// A transition from one state to another as soon as the parameter (a bool or a trigger) is set.
		static void When(RuntimeAnimatorController controller, string from, string to, string parameter)
		{
			controller.layers[0].states.Find(s => s.name == from).transitions.Add(new AnimatorStateTransition { destinationState = to, conditions = { new AnimatorCondition { parameter = parameter } } });
		}
	}
}
