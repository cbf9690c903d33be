/*
 * Tests movement, collision and combat components on the simulated engine. Each test builds a
 * small scene with the static helpers, advances it with Engine.Step or Engine.Run, and then checks
 * positions, velocities, health or animation state. The constructor resets the engine, so every
 * test starts from an empty scene. Layer 12 stands for enemies throughout: fighters are placed on
 * it, and weapon and projectile filters select it.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PhysicsTests
	{
		/// <summary>
		/// xUnit runs this constructor before every test, so objects from one test never meet those
		/// of another.
		/// </summary>
		public PhysicsTests()
		{
			Engine.Reset();
		}

		/// <summary>
		/// The centre sits half a unit below the top, so the 1-unit-tall box's upper face is at the
		/// given top. For example, a top of 2 puts the centre at 1.5 and the box from 1 to 2.
		/// </summary>
		static GameObject Block(string name, string layer, float top, float width)
		{
			GameObject g = new GameObject(name);
			g.layer = LayerMask.NameToLayer(layer);
			g.transform.position = new Vector3(0f, top - 0.5f, 0f);
			g.AddComponent<BoxCollider2D>().size = new Vector2(width, 1f);
			return g;
		}

		/// <summary>
		/// The 1x2 collider is raised by 1, so its bottom edge sits at the transform's y. A body
		/// standing on ground whose top is 0 therefore ends at y = 0.
		/// </summary>
		static GameObject Body(string name, float y)
		{
			GameObject g = new GameObject(name);
			g.transform.position = new Vector3(0f, y, 0f);
			g.AddComponent<Rigidbody2D>();
			BoxCollider2D box = g.AddComponent<BoxCollider2D>();
			box.size = new Vector2(1f, 2f);
			box.offset = new Vector2(0f, 1f);
			return g;
		}

		static Transform Child(GameObject parent, string name, float x, float y)
		{
			Transform t = new GameObject(name).transform;
			t.parent = parent.transform;
			t.localPosition = new Vector3(x, y, 0f);
			return t;
		}

		/// <summary>
		/// The layer is passed as a number. The tests use 12, the layer the weapons' filters
		/// select.
		/// </summary>
		static DefaultBehavior Fighter(string name, float x, int layer)
		{
			GameObject g = Body(name, 0f);
			g.transform.position = new Vector3(x, 0f, 0f);
			g.layer = layer;
			DefaultBehavior behavior = g.AddComponent<DefaultBehavior>();
			behavior.stat.health = 100f;
			g.AddComponent<Motion>();
			g.AddComponent<Targetable>();
			return behavior;
		}

		static AnimationClip Clip(string name, float length, bool loop, params AnimationEvent[] events)
		{
			return new AnimationClip { name = name, length = length, isLooping = loop, events = events };
		}

		/// <summary>
		/// The attack clip lasts 0.5 s, fires ConfirmAttack at 0.3 s, and then returns to idle at
		/// its exit time. The attack test's timing is built around these numbers.
		/// </summary>
		static RuntimeAnimatorController Attacker()
		{
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.layers.Add(new AnimatorControllerLayer { name = "Base", states = {
				new AnimatorState { name = "idle", motion = Clip("idle", 1f, true) },
				new AnimatorState { name = "attack", motion = Clip("attack", 0.5f, false, new AnimationEvent { time = 0.3f, functionName = "ConfirmAttack" }),
					transitions = { new AnimatorStateTransition { destinationState = "idle", hasExitTime = true } } } } });
			return controller;
		}

		/// <summary>
		/// The animator sits on a "sprite" child next to SpriteBehaviorInterface. The target filter
		/// selects only layer 12, and zero variance makes each hit deal exactly the stat's damage.
		/// </summary>
		static T Armed<T>(float damage) where T : BasicWeapon
		{
			GameObject hero = Body("Hero", 0f);
			hero.layer = LayerMask.NameToLayer("Player");
			GameObject sprite = Child(hero, "sprite", 0f, 0f).gameObject;
			sprite.AddComponent<Animator>().runtimeAnimatorController = Attacker();
			sprite.AddComponent<SpriteBehaviorInterface>();
			DefaultBehavior behavior = hero.AddComponent<DefaultBehavior>();
			behavior.stat.health = 100f;
			behavior.stat.damage = damage;
			behavior.targetFilter = 1 << 12;
			hero.AddComponent<Motion>();
			hero.AddComponent<Targetable>();
			T weapon = hero.AddComponent<T>();
			weapon.variance = 0f;
			return weapon;
		}

		[Fact]
		public void GroundCheckerLandsOnTheTerrainItFallsOn()
		{
			Block("Ground", "Terrain", 0f, 40f);
			GameObject hero = Body("Hero", 4f);
			// The two stakes sit 0.1 above and 0.1 below the body's feet.
			Transform a = Child(hero, "StakeA", 0f, 0.1f), b = Child(hero, "StakeB", 0f, -0.1f);
			GroundChecker checker = hero.AddComponent<GroundChecker>();
			checker.stakeA = a;
			checker.stakeB = b;
			checker.filter = LayerMask.GetMask("Terrain", "Wall");

			// After a single step the body is still close to its start at y = 4, so it is not yet
			// on the ground.
			Engine.Step();
			Assert.False(checker.onGround);

			Engine.Run(2f);
			Assert.True(checker.onGround);
			Assert.Equal(0f, hero.transform.position.y, 2);
			Assert.Equal(0f, hero.GetComponent<Rigidbody2D>().velocity.y, 2);
			Assert.True(checker.CheckLayer(LayerMask.GetMask("Terrain")));
			Assert.False(checker.CheckLayer(LayerMask.GetMask("Wall")));
		}

		[Fact]
		public void IgnoreLayerLetsItsBodyFallThroughTheIgnoredLayerOnly()
		{
			Block("Ground", "Terrain", 0f, 40f);
			// The ledge's top is at 2, on the Wall layer. The plain body lands on it, while the
			// ghost ignores Wall and falls to the terrain at 0.
			Block("Ledge", "Wall", 2f, 40f);
			GameObject plain = Body("Plain", 4f);
			GameObject ghost = Body("Ghost", 4f);
			UnityLayer wall = new UnityLayer();
			wall.Set(LayerMask.NameToLayer("Wall"));
			ghost.AddComponent<IgnoreLayer>().ignoredLayers = new[] { wall };

			Engine.Run(2f);

			Assert.Equal(2f, plain.transform.position.y, 2);
			Assert.Equal(0f, ghost.transform.position.y, 2);
		}

		[Fact]
		public void ShadowLiesOnTheNearestGroundBelowAndFadesWithHeight()
		{
			Block("Ground", "Terrain", 0f, 40f);
			// This 4-wide ledge with its top at 1 lies under the caster and is nearer than the
			// ground at 0.
			Block("Ledge", "Terrain", 1f, 4f);
			GameObject caster = new GameObject("Caster");
			caster.transform.position = new Vector3(0f, 3f, 0f);
			GameObject shade = Child(caster, "Shadow", 0f, 0f).gameObject;
			SpriteRenderer sprite = shade.AddComponent<SpriteRenderer>();
			Shadow shadow = shade.AddComponent<Shadow>();
			shadow.filter = LayerMask.GetMask("Terrain");

			Engine.Step();
			// The shadow sits on the ledge top, 2 below the caster, at alpha 0.6.
			Assert.Equal(1f, shade.transform.position.y, 3);
			Assert.Equal(0.6f, sprite.color.a, 3);

			caster.transform.position = new Vector3(0f, 20f, 0f);
			Engine.Step();
			// At a height of 20 the shadow is fully transparent.
			Assert.Equal(0f, sprite.color.a);
		}

		[Fact]
		public void PausableHoldsAFlyingBodyAndItsColliderUntilResumed()
		{
			GameObject arrow = new GameObject("Arrow");
			Rigidbody2D body = arrow.AddComponent<Rigidbody2D>();
			// Without gravity only the set velocity moves the arrow.
			body.gravityScale = 0f;
			body.velocity = new Vector2(6f, 0f);
			arrow.AddComponent<CircleCollider2D>().isTrigger = true;
			arrow.AddComponent<Pausable>();
			RaycastHit2D[] hits = new RaycastHit2D[4];
			Engine.Run(0.5f);
			Pausable.PauseObject();
			float x = arrow.transform.position.x;

			Engine.Run(1f);
			Assert.Equal(x, arrow.transform.position.x, 3);
			// While paused the trigger collider is switched off, so a line through the arrow finds
			// nothing.
			Assert.Equal(0, Physics2D.LinecastNonAlloc(new Vector2(x, 5f), new Vector2(x, -5f), hits));

			Pausable.ResumeObject();
			// The collider is found again right after resuming, before any step.
			Assert.Equal(1, Physics2D.LinecastNonAlloc(new Vector2(x, 5f), new Vector2(x, -5f), hits));
			Engine.Run(0.5f);
			// 0.5 s at 6 units per second moves the arrow 3 units further.
			Assert.Equal(x + 3f, arrow.transform.position.x, 1);
		}

		[Fact]
		public void AttackAnimationEventLandsTheSwingOnTheNearestTargetThenReturnsToIdle()
		{
			Block("Ground", "Terrain", 0f, 40f);
			BasicWeapon weapon = Armed<BasicWeapon>(10f);
			DefaultBehavior behavior = weapon.behavior;
			// The swing line runs at height 1 from x 0.2 to 2.5, so it crosses both fighters.
			weapon.start = Child(weapon.gameObject, "start", 0.2f, 1f);
			weapon.end = Child(weapon.gameObject, "end", 2.5f, 1f);
			// Far is created before near, so the hit below cannot come from creation order.
			Targetable far = Fighter("Far", 2f, 12).target, near = Fighter("Near", 1f, 12).target;
			Engine.Run(0.5f);

			weapon.Attack();
			// 0.2 s into the 0.5 s clip, before the 0.3 s event, nothing is hit yet.
			Engine.Run(0.2f);
			Assert.True(weapon.isAttacking);
			Assert.Equal(100f, near.health);

			// At 0.4 s the event has fired. Only the nearest target loses the 10 damage, and no
			// new attack can start while the clip runs.
			Engine.Run(0.2f);
			Assert.Equal(90f, near.health, 3);
			Assert.Equal(100f, far.health);
			Assert.False(weapon.CanAttack);

			// At 0.6 s the clip has ended and returned to idle, so attacking is allowed again.
			Engine.Run(0.2f);
			Assert.True(behavior.CheckAnimation("idle"));
			Assert.True(weapon.CanAttack);
		}

		[Fact]
		public void PickupCheckerThrowsBackAPickUpWhoseChildColliderEntersIt()
		{
			GameObject zone = new GameObject("Zone");
			zone.AddComponent<BoxCollider2D>().isTrigger = true;
			zone.AddComponent<PickupChecker>().throwVelocity = new Vector2(0f, 8f);
			GameObject coin = new GameObject("Coin");
			coin.transform.position = new Vector3(0f, 3f, 0f);
			coin.AddComponent<PickUp>();
			coin.AddComponent<Rigidbody2D>();
			// The collider is on a child while PickUp is on the parent, which is the case the
			// checker has to handle.
			Child(coin, "Body", 0f, 0f).gameObject.AddComponent<CircleCollider2D>().radius = 0.25f;

			// The coin falls from y = 3 into the zone at the origin and is thrown back up.
			Engine.Run(1f);

			Assert.True(coin.GetComponent<Rigidbody2D>().velocity.y > 0f);
			Engine.Run(0.3f);
			Assert.True(coin.transform.position.y > 1f);
		}

		[Fact]
		public void BowAutoAttackShootsAnArrowThatFallsOnItsTargetThroughATrigger()
		{
			Block("Ground", "Terrain", 0f, 40f);
			// Made as a prefab so the bow can spawn copies of it.
			GameObject arrow = Prefab.Create("Arrow");
			arrow.AddComponent<Rigidbody2D>();
			CircleCollider2D head = arrow.AddComponent<CircleCollider2D>();
			head.isTrigger = true;
			head.radius = 0.1f;
			BasicProjectile projectile = arrow.AddComponent<BasicProjectile>();
			projectile.speed = 10f;
			projectile.filter = 1 << 12;
			projectile.destroyOnHit = true;
			BowWeapon bow = Armed<BowWeapon>(10f);
			bow.projectile = projectile;
			bow.autoAttack = true;
			// The 10 s cooldown allows only one shot during the test.
			bow.cd = 10f;
			bow.origin = Child(bow.gameObject, "origin", 0.3f, 1f);
			bow.start = Child(bow.gameObject, "start", 0.5f, 1f);
			bow.end = Child(bow.gameObject, "end", 9f, 1f);
			Targetable target = Fighter("Target", 6f, 12).target;

			// At 0.25 s no arrow exists yet; by 0.65 s exactly one is flying and has not hit.
			Engine.Run(0.25f);
			Assert.Equal(100f, target.health);
			Assert.Empty(Object.FindObjectsOfType<BasicProjectile>());

			Engine.Run(0.4f);
			Assert.Single(Object.FindObjectsOfType<BasicProjectile>());
			Assert.Equal(100f, target.health);

			// The arrow has hit for 10 and, with destroyOnHit set, is gone.
			Engine.Run(1f);
			Assert.Equal(90f, target.health, 3);
			Assert.Empty(Object.FindObjectsOfType<BasicProjectile>());
		}

		[Fact]
		public void ConditionalPlatformLetsABodyJumpUpThroughItAndLandOnTop()
		{
			Block("Ground", "Terrain", 0f, 40f);
			GameObject platform = new GameObject("Platform");
			platform.transform.position = new Vector3(0f, 4f, 0f);
			// The solid part is 0.2 tall around y = 4, spanning 3.9 to 4.1. The trigger below it
			// spans from 1.5 up to 3.9.
			platform.AddComponent<BoxCollider2D>().size = new Vector2(4f, 0.2f);
			BoxCollider2D below = platform.AddComponent<BoxCollider2D>();
			below.isTrigger = true;
			below.size = new Vector2(4f, 2.4f);
			below.offset = new Vector2(0f, -1.3f);
			platform.AddComponent<ConditionalPlatform>();
			GameObject jumper = Body("Jumper", 0f);
			// An upward speed of 10 carries the body past the platform before it falls back.
			jumper.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 10f);
			float peak = 0f;

			for (int i = 0; i < 90; i++)
			{
				Engine.Step();
				peak = Mathf.Max(peak, jumper.transform.position.y);
			}

			// A peak above 4.5 shows the body went up through the solid part. The final y of 4.1
			// shows it then landed on the platform's top face.
			Assert.True(peak > 4.5f);
			Assert.Equal(4.1f, jumper.transform.position.y, 2);
		}
	}
}
