namespace Host
{
	// The heroes' tutorial modules: the first refill (free while its module runs), the trial's Character menu.
	public static partial class Boot
	{
		static void HeroTutorialSteps()
		{
			// The first time a stage lacks stamina the SpeedUp module starts: the refill dialog opened then pays nothing
			// (only while that module runs), and its closing ends the module.
			Steps("Stamina", new WaitStamina(), Module("SpeedUp"));
			Steps("SpeedUp", new WaitForWidget { menuType = "SpeedUpDialog", widgetNames = new string[0] });
			// The selected hero's page the first time a stage starts (the game held until it closes).
			Steps("Character", new WaitGame { onStartGame = true }, new CharacterTutorial());
			// In the Character menu (where the trial's BtnTry shows); the module ends as the menu closes.
			Steps("Trial", new TrialTutorial { menuName = "Character", menuType = "CharacterDialog", widgetNames = new[] { "BtnTry" } });
		}
	}
}
