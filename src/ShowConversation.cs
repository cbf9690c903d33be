/*
 * Pauses time and shows dialogPrefab with the conversation, ending the step and restoring time
 * when that dialog is destroyed.
 */
using UnityEngine;

public class ShowConversation : AbstractTutorial {
	
	private bool stoppedBySelf;

    public GameObject dialogPrefab {
        get;
        private set;
    }

    private void ShowDialog() {

        GameObject dlgTut = UIController.Instance.Show(dialogPrefab, conversation) as GameObject;
        ObjectNotifier notifier = dlgTut.AddComponent<ObjectNotifier>();
        notifier.onDestroyDelegate = this.OnEnd;
    }

    public Conversation conversation {
        get;
        private set;
    }

    public override void OnStart() {
        // stoppedBySelf is set before the pause, so OnEnd after ShowDialog puts timeScale back to
        // 1.
        stoppedBySelf = true;
        Time.timeScale = 0;

        ShowDialog();
	}
	
	public override void OnUpdate(){}
	
	public override void OnEnd(){
		if(stoppedBySelf) Time.timeScale = 1;
		base.OnEnd();
	}
}
