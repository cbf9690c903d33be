/*
 * Runs the main menu. It shows a reward marker while a daily bonus or a free chest is available,
 * handles the back button by asking to quit, and passes button presses on to UIController,
 * ApplicationController or StageManager. OnEnable sets the marker from UIController's current
 * flags and then subscribes to its availability events. OnDisable removes the same handlers and
 * the responder registration.
 */
using UnityEngine;

public class MainMenu :  MonoBehaviour, IBackButtonResponder
{
	public GameObject	rewardMarker;
	public TutorialModule firstRunModule;

	public GameObject responderObject{ get{ return gameObject; } }
	public int depth { get; set; }

	void OnEnable()
	{
		// Reading the current flags first keeps the marker correct even if no availability event
		// fires while the menu is open.
		UpdateRewardMarker( UIController.Instance.isDailyBonusAvailable, UIController.Instance.isFreeChestAvailable );

		UIController.Instance.onDailyBonusAvailable +=  UpdateDailyBonusMarker;
		UIController.Instance.onFreeChestAvailable 	+=  UpdateFreeChestMarker;
		UIController.Instance.RegisterResponder( this );
	}

	void OnDisable()
	{
		UIController.Instance.onDailyBonusAvailable -=  UpdateDailyBonusMarker;
		UIController.Instance.onFreeChestAvailable 	-=  UpdateFreeChestMarker;
		UIController.Instance.RemoveResponder( this );
	}

	/// <summary>
	/// Each event carries only one flag, so the other flag is read back from UIController before
	/// the marker is recomputed.
	/// </summary>
	void UpdateDailyBonusMarker( bool isDailyBonusAvailable )
	{
		UpdateRewardMarker( isDailyBonusAvailable, UIController.Instance.isFreeChestAvailable );
	}

	void UpdateFreeChestMarker( bool isFreeChestAvailable )
	{
		UpdateRewardMarker( UIController.Instance.isDailyBonusAvailable, isFreeChestAvailable );
	}

	/// <summary>
	/// The marker is optional. For example, bonus false and chest true shows the marker; both false
	/// hides it.
	/// </summary>
	void UpdateRewardMarker( bool isDailyBonusAvailable, bool isFreeChestAvailable )
	{
		if( rewardMarker != null )
			NGUITools.SetActive( rewardMarker, isDailyBonusAvailable || isFreeChestAvailable );
	}

	public void RespondToBackButton()
	{
		// The app quits only through the confirmation callback, after the player accepts.
		UIController.Instance.ShowConfirmation(
			Localization.Get( "general.label.Quit" ),
			Localization.Get( "dialog.message.AreYouSure" ),
			() => Application.Quit() );
	}


	public void StartEndless()
	{
		ApplicationController.Instance.StartGame();
	}

	public void StartOtherMode( string sceneName )
	{
		ApplicationController.Instance.StartGame( sceneName );
	}
	
	public void OpenLevelSelect()
	{
		// Until the first-run tutorial module reports done, level select is skipped and stage 0 is
		// played directly.
		if( firstRunModule.IsDone )
			UIController.Instance.OpenLevelSelect();
		else
			StageManager.Play( StageManager.GetStage(0) );
	}

	public void OpenReward()
	{
		UIController.Instance.OpenReward();
	}

	public void OpenNewsHub()
	{
		UIController.Instance.ShowNewsHub();
	}

}
