using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FightTests
	{
		public FightTests()
		{
			Engine.Reset();
			Time.timeScale = 1f;
		}

		static T Actor<T>(string name, float health, float damage = 0f, float resistance = 0f, float dodge = 0f) where T : DefaultBehavior
		{
			GameObject go = new GameObject(name);
			go.AddComponent<Rigidbody2D>().gravityScale = 0f;
			T behavior = go.AddComponent<T>();
			behavior.stat.health = health;
			behavior.stat.damage = damage;
			behavior.stat.force = 10f;
			behavior.stat.critDamage = 1f;
			behavior.stat.resistance = resistance;
			behavior.stat.dodge = dodge;
			go.AddComponent<Motion>();
			go.AddComponent<Targetable>();
			return behavior;
		}

		static BasicWeapon Weapon(DefaultBehavior behavior)
		{
			BasicWeapon weapon = behavior.gameObject.AddComponent<BasicWeapon>();
			weapon.variance = 0f;
			weapon.forceVariance = 0f;
			return weapon;
		}

		[Fact]
		public void AWeaponHitTakesDamageLessResistanceAndThrowsTheTargetAway()
		{
			BasicWeapon weapon = Weapon(Actor<DefaultBehavior>("Hero", 100f, 10f));
			DefaultBehavior zombie = Actor<DefaultBehavior>("Zombie", 100f, resistance: 0.5f);
			zombie.transform.position = new Vector3(1f, 0f, 0f);

			Assert.True(weapon.ApplyDamage(zombie.gameObject, zombie.transform.position));

			Assert.Equal(95f, zombie.target.CurrentHealth);
			Assert.True(zombie.motion.velocity.x > 0f);
		}

		[Fact]
		public void ADodgedHitLandsNothing()
		{
			BasicWeapon weapon = Weapon(Actor<DefaultBehavior>("Hero", 100f, 10f));
			DefaultBehavior zombie = Actor<DefaultBehavior>("Zombie", 100f, dodge: 1f);

			Assert.False(weapon.ApplyDamage(zombie.gameObject, zombie.transform.position));

			Assert.Equal(100f, zombie.target.CurrentHealth);
			Assert.Equal(Vector2.zero, zombie.motion.velocity);
		}

		[Fact]
		public void LifeOnHitHealsTheAttackerUpToItsMaximum()
		{
			DefaultBehavior hero = Actor<DefaultBehavior>("Hero", 100f, 10f);
			BasicWeapon weapon = Weapon(hero);
			hero.gameObject.AddComponent<LifeOnHit>().amount = 30f;
			DefaultBehavior zombie = Actor<DefaultBehavior>("Zombie", 1000f);
			Engine.Step();
			hero.target.health = 50f;

			weapon.ApplyDamage(zombie.gameObject, zombie.transform.position);
			Assert.Equal(80f, hero.target.CurrentHealth);
			weapon.ApplyDamage(zombie.gameObject, zombie.transform.position);
			Assert.Equal(100f, hero.target.CurrentHealth);
		}

		[Fact]
		public void ABuffRaisesAStatForItsDurationThenRestoresIt()
		{
			DefaultBehavior hero = Actor<DefaultBehavior>("Hero", 100f, 10f);
			Buff buff = hero.gameObject.AddComponent<Buff>();
			buff.duration = 1f;
			buff.modifier = new StatModifier { amount = 2f, stat = StatModifier.Stat.Damage, func = StatModifier.Func.Mul };

			Engine.Step();
			Assert.Equal(20f, hero.stat.modified.damage);
			Engine.Run(1.2f);
			Assert.Equal(10f, hero.stat.modified.damage);
		}
	}
}
