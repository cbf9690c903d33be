using UnityEngine;

namespace Host
{
	// What the other modes load by name: the Defend stage's villager and its wave lists.
	public static partial class Boot
	{
		static void BuildModes()
		{
			RuntimeAnimatorController villager = Controller("Villager", "idle 1 loop", "walk 1 loop", "dead 1", "win 1 loop", "lost 1 loop");
			GameObject go = Build.Resource("Villager");
			go.layer = PlayerLayer;
			go.transform.position = new Vector3(2f, 0.1f, 0f);
			Body<DefaultBehavior, Targetable>(go, villager, 100f, 0f, 1f).characterType = CharacterType.Human;
			VillagerControl control = go.AddComponent<VillagerControl>();
			control.reactionTime = 1f;
			control.xMin = -4f;
			control.xMax = 4f;
			control.screams = new[] { Build.Clip("Scream") };
			control.screamThreshold = 2f;
			control.yay = Build.Clip("Yay");

			Waves("WavesDefend", "0:0", "0:0,1:2", "0:0,0:0");
			Waves("WavesDefendFinal", "0:1,0:1,1:2");
		}
	}
}
