using UnityEngine;

namespace Host
{
	// The tutorial steps that wrap others (a question, a scene check) and the touch module's closing steps.
	public static partial class Boot
	{
		// Runs the step only outside the menus' scene ("MenuScene", the fourth registered).
		static SceneSpecificTutorial OutsideMenus(ITutorial step)
		{
			return new SceneSpecificTutorial { scene = 3, equality = SceneSpecificTutorial.MenuEquality.NotEquals, tutorial = step };
		}

		// Asks first; Yes runs the step, No skips it.
		static ConditionalTutorial Ask(string title, string message, ITutorial step)
		{
			return new ConditionalTutorial { title = title, message = message, tutorial = step };
		}

		// The touch module ends with a word of praise, the screen blocked while it shows.
		static void TouchSteps()
		{
			Steps("Touch",
				new ToggleObject { objectKey = "touch_done", prefab = dialogs["Blocker"] },
				new ShowDialog { dialog = levelLabel, stringParam = "Well done! You can play by touch.", waitDialog = true },
				new ToggleObject { objectKey = "touch_done" });
		}
	}
}
