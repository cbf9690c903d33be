/*
 * Loads a control-scheme asset by name and persists the chosen name in SecurePrefs under
 * "control_scheme", defaulting to the button scheme. Install optionally shows the asset's menu,
 * then adds a component whose type name is stored in control and hands it that menu. UnInstall
 * finds the component by the same string, tears it down and closes the menu, so it relies on
 * Install having set gui first.
 */
using System;
using UnityEngine;

public class ControlScheme : ScriptableObject {
	
	public const string VBUTTON_CONTROL = "Button";
	public const string TOUCH_MANUAL_CONTROL = "Touch";
	public string control;
	public BaseMenu ui;
	public Sprite image;
	
	/// <summary>
	/// Menu instance shown by InstallUI and passed to the controller as is; it stays null when ui
	/// is unset and is cleared by UnInstallUI.
	/// </summary>
	private BaseMenu gui;
	
	/// <summary>
	/// The saved scheme string is used directly as the resource name, e.g. the default "Button"
	/// loads the asset named Button.
	/// </summary>
	public static ControlScheme GetControl(string control) {
		return ResourceManager.Load<ControlScheme>(control);
	}
	
	public static ControlScheme GetControl() {
		return GetControl(GetControlString());
	}
	
	public static string GetControlString() {
		return SecurePrefs.GetString("control_scheme", VBUTTON_CONTROL);
	}
	
	/// <summary>
	/// Writes and records analytics only on an actual change; any value other than VBUTTON_CONTROL
	/// is reported as touch.
	/// </summary>
	public static void SetControl(string control) {
		string currentControl = GetControlString();
		if (!currentControl.Equals(control)) {
			if (control.Equals(VBUTTON_CONTROL)) {
				WelleFen.RecordCustom(AnalyticsEvent.control_changed
				                         , new AnalyticsParam[] { AnalyticsParam.control_type }
				                         , new object[] { "control_button" });
			} else {
				WelleFen.RecordCustom(AnalyticsEvent.control_changed
				                         , new AnalyticsParam[] { AnalyticsParam.control_type }
				                         , new object[] { "control_touch" });
			}
			SecurePrefs.SetString("control_scheme", control);
		}
	}
	
	public PlayerControl Install(GameObject target) {
		if (ui) InstallUI(target);
		
		// control is resolved as a type name here and cast to PlayerControl.
		Type type = Type.GetType(control);
		PlayerControl controller = (PlayerControl) target.AddComponent(type);
		controller.Install(gui);
		
		return controller;
	}
	
	public PlayerControl UnInstall(GameObject target) {
		PlayerControl controller = null;
		if (target != null) {
			controller = (PlayerControl) target.GetComponent(control);
			if (controller != null) {
				controller.UnInstall();
				controller.Recycle();
			}	
		}
		
		if (gui != null) UnInstallUI();
		return controller;
	}
	
	private void InstallUI(GameObject target) {
		GameObject go = UIController.Instance.Show(ui.gameObject, target);
		gui = go.GetComponent<BaseMenu>();
	}
	
	private void UnInstallUI() {
		gui.Close();
		gui = null;
	}
}
