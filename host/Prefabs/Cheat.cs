using UnityEngine;

namespace Host
{
	// The "Cheat" menu (a developer panel opened by the hub's BtnCheat): the three heroes' levels and a button per public method of CheatDialog.
	public static partial class Boot
	{
		static void CheatMenu(CheatDialog dialog)
		{
			GameObject d = dialog.gameObject;
			dialog.spartanLvl = Build.Label(d, "SpartanLvl");
			dialog.archerLvl = Build.Label(d, "ArcherLvl");
			dialog.oracleLvl = Build.Label(d, "OracleLvl");
			foreach (string action in new[] { "AddSpartan", "ResetSpartan", "AddArcher", "ResetArcher", "DeleteArcher", "AddOracle", "ResetOracle", "DeleteOracle",
				"InstantRich", "InstantPoor", "ResetRecord", "GiveRelic1", "GiveRelic2", "GiveRelic3", "GiveRelic4", "GiveRelic5", "UnlockAllStage" })
				Build.Button(d, "Btn" + action, dialog, action);
		}
	}
}
