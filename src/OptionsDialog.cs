/*
 * Shows and edits saved settings: control scheme, music and sound mute, graphics quality and
 * parallax. SetValue pushes the stored values into the toggles and the audio on Start and on each
 * menu load. The toggle callbacks write back to SecurePrefs and save at once. Choosing a control
 * scheme ends the other scheme's tutorial and starts the how-to tutorial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OptionsDialog : BaseMenu
{
	public UI2DSprite 	image;
	public UIToggle 	button;
	public UIToggle    	touchManual;
	public UIToggle 	bgmToggle;
	public UIToggle 	sfxToggle;
	public UIToggle 	vfxToggle;
	public UIToggle 	plxToggle;

	public UIButton 	resetBtn;
	
	public TutorialModule howToModule;
	public TutorialModule vButtonModule;
	public TutorialModule touchModule;

	/// <summary>
	/// Limits the restart warning to once per dialog instance.
	/// </summary>
	private bool hasShownPlxWarning = false;
	
	void Start() {
		SetValue();
	}
	
	protected override IEnumerator LoadMenu() {
		SetValue();
		yield return StartCoroutine(base.LoadMenu());
	}

	public void OnActivate () {
		SaveControlSettings();
	}

	void SetValue() {
		string controlScheme = ControlScheme.GetControlString();
		// Only the matching toggle is switched on. Any other stored scheme string leaves both
		// toggles untouched.
		if (controlScheme.Equals("Button") && button) {
			button.value = true;    
		} else if (controlScheme.Equals("Touch") && touchManual) {
			touchManual.value = true;
		}

		image.sprite2D = ControlScheme.GetControl().image;
		if (bgmToggle) {
			// Mute flags are stored as ints and default to 0, meaning unmuted. The toggle shows
			// the opposite, so checked means sound on.
			bool bgmMute = Convert.ToBoolean(SecurePrefs.GetInt("bgm_mute", 0));
			Audio2D.Instance.bgmMute = bgmMute;
			bgmToggle.value = !bgmMute;
		}
		if (sfxToggle) {
			bool sfxMute = Convert.ToBoolean(SecurePrefs.GetInt("sfx_mute", 0));
			Audio2D.Instance.sfxMute = sfxMute;
			sfxToggle.value = !sfxMute;
		}

		if (vfxToggle) {
			// Quality level 0 shows as effects off, and any other level as on.
			vfxToggle.value = (QualitySettings.GetQualityLevel() == 0 ? false : true);
		}
		if (plxToggle) {
			UIToggle.current = plxToggle;
			// Parallax defaults to on (1) when nothing is stored.
			plxToggle.value = (SecurePrefs.GetInt("parallax_settings", 1) == 1);
			UIToggle.current = null;
		}
	}

	void SaveControlSettings() {
		// The Button scheme wins if both toggles read true.
		if (button && button.value) {
			ControlScheme.SetControl("Button");
			if (TutorialManager.Instance != null && touchModule != null) {
				TutorialManager.Instance.EndTutorial(touchModule);
			}
		} else if (touchManual && touchManual.value) {
			ControlScheme.SetControl("Touch");
			if (TutorialManager.Instance != null && vButtonModule != null) {
				TutorialManager.Instance.EndTutorial(vButtonModule);
			}
		}
		if (TutorialManager.Instance != null && howToModule != null) {
			TutorialManager.Instance.StartTutorial(howToModule);
		}
		
		SecurePrefs.Save();
		image.sprite2D = ControlScheme.GetControl().image;
	}

	public void MuteBGM(bool isChecked) {
		// Checked means audio on, so it stores 0: isChecked true gives bgm_mute 0 and bgmMute
		// false.
		SecurePrefs.SetInt("bgm_mute", Convert.ToInt32(!isChecked));
		SecurePrefs.Save();
		Audio2D.Instance.bgmMute = !isChecked;
	}
	
	public void MuteSFX(bool isChecked) {
		SecurePrefs.SetInt("sfx_mute", Convert.ToInt32(!isChecked));
		SecurePrefs.Save();
		Audio2D.Instance.sfxMute = !isChecked;
	}

	public void ToggleGraphic(bool isChecked) {
		if (isChecked) {
			SecurePrefs.SetInt("graphic_settings", 1);
			// The stored value mirrors the level, 1 for checked and 0 otherwise. The true argument
			// also applies expensive quality changes.
			QualitySettings.SetQualityLevel(1, true);
		} else {
			SecurePrefs.SetInt("graphic_settings", 0);
			QualitySettings.SetQualityLevel(0, true);
		}
		
		SecurePrefs.Save();
	}

	private void ShowParallaxWarning()
	{
		if (!hasShownPlxWarning) {
			hasShownPlxWarning = true;
			UIController.Instance.ShowMessage("Warning", "Parallax change only takes effect\nafter restart");
		}
	}

	public void ToggleParallax(bool isChecked) 
	{
		// The warning appears only when the stored value really changes, e.g. 0 to 1, and at most
		// once per instance.
		var oldSetting = SecurePrefs.GetInt("parallax_settings", 1);
		
		if (isChecked) {
			SecurePrefs.SetInt("parallax_settings", 1);
			if (oldSetting == 0) {
				ShowParallaxWarning();
			}
		} else {
			SecurePrefs.SetInt("parallax_settings", 0);
			if (oldSetting == 1) {
				ShowParallaxWarning();
			}
		}
		SecurePrefs.Save();
	}
	
	private void ResetTutorial() {
		if (vButtonModule != null) {
			vButtonModule.ResetModule();
		}
		
		if (touchModule != null) {
			touchModule.ResetModule();
		}
		// Resets both control tutorials, then restarts the how-to tutorial.
		TutorialManager.Instance.StartTutorial(howToModule);
	}
	
	public void ConfirmReset() {
		UIController.Instance.ShowConfirmation(
			"Reset Control Tutorial", 
			Localization.Get("dialog.message.AreYouSure"), 
			ResetTutorial,null);		
	}

	public void Play() {
		// Starts the scene recorded in the current menu state.
		ApplicationController.Instance.StartGame(UIController.Instance.currentState.sceneName);
	}
}
