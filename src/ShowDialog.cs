/*
 * Shows the dialog prefab with stringParam, then either ends at once or, with waitDialog set, ends
 * when that dialog is destroyed.
 */
using UnityEngine;

public class ShowDialog : AbstractTutorial {

	public GameObject dialog;
	public string stringParam;
	public bool waitDialog;
	
	private GameObject _dialog;
	
	public override void OnStart(){
		_dialog = UIController.Instance.Show(dialog, stringParam) as GameObject;
		if (waitDialog) {
			ObjectNotifier notifier = _dialog.AddComponent<ObjectNotifier>();
			notifier.onDestroyDelegate = this.OnEnd;
		} else {
			OnEnd();
		}
	}
	
	public override void OnUpdate(){
	}
}
