/*
 * Checks timed animations against the test engine's clock: a pooled object moved by
 * TweenContainer, a camera shake, a music crossfade and the login fades. Time only advances
 * through Engine.Run, so each test asserts positions, volumes or alpha at chosen points before,
 * during and after an animation.
 */
using DaikonForge.Tween;
using Fentaza.Framework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TweenTests
	{
		public TweenTests()
		{
			Engine.Reset();
		}

		[Fact]
		public void TweenContainerMovesAfterItsDelayThenRecyclesIntoThePool()
		{
			GameObject template = Prefab.Create("Orb");
			template.CreatePool();
			GameObject orb = template.Spawn(Vector3.zero);
			int started = 0, ended = 0;
			// The timings give a 0.5 s delay then a 1 s ease-in move; the start callback fires
			// during this call.
			orb.AddComponent<TweenContainer>().MoveTo(new Vector3(4f, 0f, 0f), 0.5f, 1f, TweenEasingFunctions.EaseInCirc, () => started++, () => ended++);
			Assert.Equal(1, started);

			Engine.Run(0.4f);
			Assert.Equal(0f, orb.transform.position.x);
			Engine.Run(0.6f);
			// At 1.0 s the move is half done and EaseInCirc gives 1 - sqrt(1 - 0.25) ≈ 0.134, so x
			// ≈ 0.54.
			Assert.InRange(orb.transform.position.x, 0.1f, 1f);
			Assert.Equal(0, ended);

			Engine.Run(0.6f);
			Assert.Equal(4f, orb.transform.position.x);
			Assert.Equal(1, ended);
			// When the move ends the orb is deactivated back into the pool, and the next Spawn
			// hands out the same object, active again at the new spot.
			Assert.False(orb.activeSelf);
			Assert.Same(orb, template.Spawn(Vector3.one));
			Assert.True(orb.activeSelf);
			Assert.Equal(Vector3.one, orb.transform.position);
		}

		[Fact]
		public void CameraShakeSettlesBackToTheDefaultPosition()
		{
			GameObject cam = new GameObject("Camera");
			cam.AddComponent<Camera>();
			cam.AddComponent<GameCamera>().Shake(new Vector2(0f, 0.5f), 1f);

			Engine.Run(0.5f);
			Assert.NotEqual(0f, cam.transform.localPosition.y);
			Assert.Equal(0f, cam.transform.localPosition.x);
			// The shake moves only y; x and z keep their defaults.
			Assert.Equal(-10f, cam.transform.localPosition.z);

			Engine.Run(0.6f);
			Assert.Equal(new Vector3(0f, 0f, -10f), cam.transform.localPosition);
		}

		[Fact]
		public void BgmCrossfadeRunsOnUnscaledTimeWhileTheGameIsPaused()
		{
			Audio2D audio = new GameObject("Audio").AddComponent<Audio2D>();
			// With the time scale at 0 the fade can only advance on unscaled time.
			Time.timeScale = 0f;
			AudioSource bgm = audio.PlayBGM(new AudioClip());
			Assert.Equal(0f, bgm.volume);
			Assert.Equal(35, audio.GetComponents<AudioSource>().Length);

			Engine.Run(0.25f);
			Assert.InRange(bgm.volume, 0.3f, 0.7f);
			Engine.Run(0.3f);
			Assert.Equal(1f, bgm.volume);
			// After the crossfade the volume is full and one fewer AudioSource is on the object.
			Assert.Equal(34, audio.GetComponents<AudioSource>().Length);
		}

		[Fact]
		public void LoginFadesEndAtOnceAndThenRunTheirCallbacks()
		{
			LoginAnimator animator = new GameObject("Login").AddComponent<LoginAnimator>();
			CanvasGroup fade = animator.fadeObjectGroup = new GameObject("Fade").AddComponent<CanvasGroup>();
			float alphaSeen = -1f;
			animator.PlayGotoSignUpTransition(() => alphaSeen = fade.alpha);
			Assert.Equal(0f, alphaSeen);
			// The callback runs during the call, seeing alpha 0, and alpha is 1 once the call
			// returns.
			Assert.Equal(1f, fade.alpha);

			bool introDone = false;
			animator.PlayIntroTransition(() => introDone = true);
			Assert.True(introDone);
			Assert.Equal(1f, fade.alpha);
		}
	}
}
