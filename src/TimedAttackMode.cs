/*
 * Counts down from duration to 0 and then wins. Losing the player also counts as a win, after
 * controls, recorder, combo, spawner and music are stopped. Because the timer counts down,
 * completionRatio falls from 1 toward 0.
 */
using System.Text;
using UnityEngine;

public class TimedAttackMode : BasicGame
{
	private float _timer;

	private StringBuilder sb = new StringBuilder();

	public float duration;

	public override float completionRatio
	{
		get
		{
			return _timer / duration;
		}
	}

	public override string completionString
	{
		get
		{
			// One builder is reused and cleared on each read.
			sb.Length = 0;
			// 125 seconds left reads as 2m 5s.
			sb.Append((int)(_timer / 60f)).Append("m ").Append((int)(_timer % 60f))
				.Append("s");
			return sb.ToString();
		}
	}

	protected override void OnRun()
	{
		// Each frame subtracts scaled delta time.
		if (_timer > 0f)
		{
			_timer -= Time.deltaTime;
		}
		else if (!isWin)
		{
			Win();
		}
	}

	protected virtual void OnDead()
	{
		Win();
	}

	protected override void OnPlayerDeath()
	{
		PlayerBehavior playerBehavior = player.GetComponent<PlayerBehavior>();
		playerBehavior.OnPlayerDeath -= OnPlayerDeath;
		UninstallControl();
		UninstallRecorder();
		ComboManager.Instance.ClearCombo();
		BasicZombieSpawner.Instance.StopSpawn();
		Audio2D.Instance.PauseBGM();
		playerBehavior.motion.Throw(new Vector2(Random.Range(-40f, 40f), 40f));
		Win();
	}

	protected override void OnStartGame()
	{
		_timer = duration;
		BasicZombieSpawner.Instance.Reset();
		BasicZombieSpawner.Instance.StartSpawn();
	}
}
