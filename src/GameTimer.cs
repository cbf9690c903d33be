/*
 * Shows elapsed game time in a GUIText, refreshed once per updateInterval. The component stays
 * disabled until the game start event and is disabled again at game end. Start disables it for
 * good when no GUIText exists.
 */
using System;
using UnityEngine;

public class GameTimer : MonoBehaviour
{
	private float timeleft;

	private float duration;

	public float updateInterval = 1f;

	private void Start()
	{
		if (!GetComponent<GUIText>())
		{
			Debug.Log(ToString() + " needs a GUIText component!");
			enabled = false;
			return;
		}
		ApplicationController.Instance.onStartGame += OnGameStart;
		ApplicationController.Instance.onEndGame += OnGameEnd;
		enabled = false;
	}

	private void OnDestroy()
	{
		ApplicationController.Instance.onStartGame -= OnGameStart;
		ApplicationController.Instance.onEndGame -= OnGameEnd;
	}

	private void Update()
	{
		duration += Time.deltaTime;
		timeleft -= Time.deltaTime;
		// The countdown starts at 0, so the first frame after a start shows the time at once.
		if (timeleft <= 0f)
		{
			// Whole seconds only: 75.6 elapsed seconds shows as 00:01:15.
			TimeSpan timeSpan = new TimeSpan(0, 0, (int)duration);
			GetComponent<GUIText>().text = timeSpan.ToString();
			GetComponent<GUIText>().color = Color.green;
			timeleft = updateInterval;
		}
	}

	private void OnGameStart()
	{
		duration = 0f;
		timeleft = 0f;
		enabled = true;
	}

	private void OnGameEnd()
	{
		enabled = false;
	}
}
