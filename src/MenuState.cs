/*
 * Plain record for one navigation entry: its menu group, menu name, scene, application state and
 * an optional callback that produces a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuState {
	public MenuGroup menuGroup;
	public string menuName;
	public string sceneName;
	public ApplicationController.AppState appState;
	public Func<IEnumerator> callback;
}
