/*
 * Ends the step once the UI switches to the menu named menuName, or at once if that menu is
 * already current when the step starts.
 */
using UnityEngine;

public class WaitForMenu : AbstractTutorial
{
	public string menuName;

	void CheckMenuState(MenuState menuState)
	{
		if (menuState != null && menuState.menuName.Equals(menuName))
		{
			// OnEnd unsubscribes, so later menu changes are ignored.
			OnEnd();
		}
	}
	public override void OnStart()
	{
		UIController.Instance.onMenuChange += CheckMenuState;
		CheckMenuState(UIController.Instance.currentState);
	}

	public override void OnUpdate()
	{
	}

	public override void OnEnd()
	{
		UIController.Instance.onMenuChange -= CheckMenuState;
		base.OnEnd();
	}
}
