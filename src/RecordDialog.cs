/*
 * Lists the player's lifetime statistics as label and value rows each time the object is enabled.
 * Rows are spawned from a template the first time and reused on later enables. idx is the write
 * cursor, reset to zero by ProcessRecord, and each SetText call fills the row at idx and advances
 * it.
 */
using DaikonForge.Tween;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RecordDialog:MonoBehaviour
{
	public UIGrid grid;
	public GameObject template;

	List<GameObject> textList;

	int idx;
	void Awake()
	{
		textList = new List<GameObject>();
	}

	void OnEnable()
	{
		TopPanel.title = Localization.Get("general.title.Statistic");
		ProcessRecord();
	}

	void SetText(string label, string value)
	{
		// A row that already exists at this position is reused; otherwise a new one is spawned and
		// added.
		var text = textList.Count <= idx ? null : textList[idx];
		if (text == null)
		{
			text = template.Spawn(grid.transform.position);
			text.transform.parent = grid.transform;
			text.transform.localScale = new Vector3(1, 1, 1);
			// Zero-padded names make names sort in row order; row 7 becomes "007".
			text.name = idx.ToString("000");
			NGUITools.SetActive(text, true);

			textList.Add(text);
		}
		// The divider line shows on even rows only, so every other row has one.
		NGUITools.SetActive(text.transform.Find("Line").gameObject, idx % 2 == 0);
		// label is a localization key, and the value is shown as given.
		text.transform.Find("Label").GetComponent<UILabel>().text = Localization.Get(label);
		text.transform.Find("Value").GetComponent<UILabel>().text = value;
		idx++;
	}

	void SetText(string label, int value)
	{
		// Integers get thousands separators, so 12345 shows as "12,345".
		SetText(label, value.ToString("#,0"));
	}

	void ProcessRecord()
	{
		idx = 0;
		var totalRecord = PlayerDataManager.Instance.totalRecord;
		var lastRecord = PlayerDataManager.Instance.lastRecord;

		// Play time in seconds becomes a clock string; 3725 shows as "01:02:05".
		SetText("record.time.play", new TimeSpan(0, 0, (int)totalRecord.playTime).ToString());
		SetText("record.game.total", totalRecord.totalGamesPlayed);
		SetText("record.character.favorite", CharacterManager.GetCharacter(totalRecord.charId).name);
		SetText("record.score.max", (int)totalRecord.score);
		SetText("record.score.last", (int)lastRecord.score);
		SetText("record.combo.max", totalRecord.highestCombo);
		SetText("record.coin.collected", (int)totalRecord.coinCollected);
		SetText("record.coin.spent", (int)totalRecord.coinSpent);
		SetText("record.fever.total", totalRecord.totalFever);
		SetText("record.kill.total", totalRecord.totalZombiesKilled);
		SetText("record.spawn.total", totalRecord.totalZombiesSpawned);
		SetText("record.death.total", totalRecord.totalDeath);
		SetText("record.revive.total", totalRecord.totalRevive);
		SetText("record.skill.use.total", totalRecord.totalSkillUsed);
		SetText("record.blessing.zeus", totalRecord.totalZeusBlessingUsed);
		SetText("record.blessing.poseidon", totalRecord.totalPoseidonBlessingUsed);
		SetText("record.blessing.hades", totalRecord.totalHadesBlessingUsed);
		SetText("record.blessing.total", totalRecord.totalBlessingsUsed);
		SetText("record.jump.total", totalRecord.totalJump);
		SetText("record.bounce.total", totalRecord.totalBounce);
		SetText("record.bounce.zombie.total", totalRecord.totalZombieBounced);
		SetText("record.bounce.combo.max", totalRecord.highestZombieBouncedCombo);
		// Distances keep at most one decimal and get a metre suffix.
		SetText("record.travel.ground", totalRecord.totalDistanceTravelledOnGround.ToString("#,0.#") + " m");
		SetText("record.travel.air", totalRecord.totalDistanceTravelledOnAir.ToString("#,0.#") + " m");
		SetText("record.travel.total", totalRecord.totalDistanceTravelled.ToString("#,0.#") + " m");

		// The grid is laid out again after every row is filled.
		grid.Reposition();
	}
}
