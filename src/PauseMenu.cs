/*
 * Pause menu that registers with UIController as a back-button responder while enabled, and
 * removes itself when disabled. Back resumes the game. Its buttons resume, end the game or open
 * the options.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour, IBackButtonResponder {
	#region IBackButtonResponder implementation
	public GameObject responderObject      { get { return gameObject; } } 
	public int depth                       { get; set; }

	private void OnEnable() {
		UIController.Instance.RegisterResponder(this);
	}
	
	private void OnDisable() {
		UIController.Instance.RemoveResponder(this);
	}
	
	public void RespondToBackButton() {
		ResumeGame();
	}
	#endregion
	
	public void ResumeGame() {
		GameController.Instance.ResumeGame();
	}

	public void EndGame() {
		ApplicationController.Instance.EndGame();
	}

	public void ViewOption() {
		UIController.Instance.ShowOption();
	}
}
